/*
 * Chooses and applies a color move for one player, self_id, in a Filler game. NextMove takes each
 * color from nfreeColors, picks it on a clone, counts the self_id cells that result, and chooses
 * the color with the most cells. If nfreeColors is empty, it picks a random color from freeColors
 * instead. The chosen color is applied to another clone, and that clone's cells, the timing and
 * the color go back in an AI_play_result. Play then writes those cells into the shared filler and
 * passes the turn.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace FillerEngine.AI
{
    public class AI
    {
        private int self_id = 0;
        private Filler filler { get; set; }
        public int asPLayerId { get { return self_id; } }
        System.Random random = new Random();
        public AI(Filler filler,int self_id)
        {
            this.filler = filler;
            this.self_id = self_id;
        }
       
       public AI_play_result Play()
        {
            var move = NextMove();

            if (move.message == EAI_play_result_message.OK)
            {
                // The board is replaced first, and only then is the turn toggled with the picked
                // color.
                this.filler.Assign(move.NewMatrix);
                this.filler.ToggleNextPlayer(move.pickedColor);
            }


            return move;
        }

        public AI_play_result NextMove()
        {
            int pick;

            AI_play_result result = new AI_play_result();
            result.StartTime = DateTime.Now;
            Watcher watcher = new Watcher();
            result.message = EAI_play_result_message.CANT_MOVE;

            var freeColors = filler.GetFreeColors(filler.currentPlayer.color);
            var enemiesColors = filler.EnemiesColors(filler.currentPlayer.color);
            var nfreeColors = filler.Cells.GetFreeAroundPlayerColors(self_id, enemiesColors);

            List<KeyValuePair<int, List<Box>>> candidates = new List<KeyValuePair<int, List<Box>>>();
            foreach (var item in nfreeColors)
            {
               List<Box> ownedCells = filler.Clone().Cells.PickColor(self_id, item).PlayerCells(self_id);
               // Each candidate pairs a color with the self_id cells that clone holds after
               // picking it.
               candidates.Add(new KeyValuePair<int, List<Box>>(item, ownedCells));
            }

            // Largest count first: counts 5, 9, 7 become 9, 7, 5, so FirstOrDefault takes the 9
            // color. OrderByDescending is stable, so ties keep their input order.
            candidates = candidates.OrderByDescending(s => s.Value.Count).ToList();

            watcher.Tick("calc count");

            // With no neighbouring color, pick falls back to a random entry of freeColors.
            if (nfreeColors.Count() > 0)
            {

                pick = candidates.FirstOrDefault().Key;
            }
            else
                pick = freeColors[random.Next(freeColors.Count())];
            result.pickedColor = pick;

            Filler clone = this.filler.Clone();
            EPlayerPickActionResult pickResult;
            // candidates has one entry per nfreeColors item, so with any candidates the pick came
            // from them and its precomputed cells are reused.
            if (candidates.Count() < 1)
                pickResult = clone.PlayerPickColor(self_id, pick);
            else
                pickResult = clone.PlayerPickBoxes(self_id, pick, candidates.Where(s => s.Key == pick).FirstOrDefault().Value);

            watcher.Tick("PickColor");

            result.NewMatrix = clone.Cells;
            result.message = EAI_play_result_message.OK;
            result.EndTime = DateTime.Now;
            result.duration = result.EndTime - result.StartTime;
            result.ElapsedTime = "AI: " + watcher.Result(false);

            return result;
        }
    }

    public class AI_play_result
    {
        private TimeSpan _duration;
        public EAI_play_result_message message { get; set; }
        public BoxMatrix NewMatrix { get; set; }
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
        /// <summary>
        /// Write-only; the value is kept in _duration.
        /// </summary>
        public TimeSpan duration { set { _duration = value; } }
        public int pickedColor { get; set; }

        public String ElapsedTime { set; get; }
        public AI_play_result()
        {

        }
    }
}
