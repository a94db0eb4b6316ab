using System;
using System.Collections.Generic;
using System.Linq;

namespace FillerEngine.AI
{
    /// <summary>
    /// Computer player that picks a colour for the player with id self_id on the shared Filler
    /// board.
    /// </summary>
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
       
       /// <summary>
       /// Computes a move and applies it to the live board only when the result is OK.
       /// </summary>
       public AI_play_result Play()
        {
            var cp = NextMove();

            if (cp.message == EAI_play_result_message.OK)
            {
                // The board is replaced before the turn passes, so the next player sees the new
                // cells.
                this.filler.Assign(cp.NewMatrix);
                this.filler.ToggleNextPlayer(cp.pickedColor);
            }


            return cp;
        }

        public AI_play_result NextMove()
        {
            int pick;

            AI_play_result result = new AI_play_result();
            result.StartTime = DateTime.Now;
            Watcher w = new Watcher();
            result.message = EAI_play_result_message.CANT_MOVE;

            var freeColors = filler.GetFreeColors(filler.currentPlayer.color);
            var enemiesColors = filler.EnemiesColors(filler.currentPlayer.color);
            // Candidates are free colours touching this player's area, with enemy colours
            // excluded.
            var nfreeColors = filler.Cells.GetFreeAroundPlayerColors(self_id, enemiesColors);

            List<KeyValuePair<int, List<Box>>> ll = new List<KeyValuePair<int, List<Box>>>();
            foreach (var item in nfreeColors)
            {
               // Each candidate is tried on a clone so the live board stays unchanged; the list
               // holds the cells owned afterwards.
               List<Box> xcxs= filler.Clone().Cells.PickColor(self_id, item).PlayerCells(self_id);
               ll.Add(new KeyValuePair<int, List<Box>>(item,xcxs));
            }

            // Largest resulting area first; OrderByDescending is stable, so ties keep the
            // candidate order.
            ll = ll.OrderByDescending(s => s.Value.Count).ToList();

            w.Tick("calc count");

            // With no bordering candidate, a random free colour is taken instead.
            if (nfreeColors.Count() > 0)
            {

                var v = ll.FirstOrDefault();
                pick = v.Key;
            }
            else
                pick = freeColors[random.Next(freeColors.Count())];
            result.pickedColor = pick;

            Filler clone = this.filler.Clone();
            EPlayerPickActionResult re;
            // An empty list means no simulation exists for the pick, so the colour is applied
            // directly; otherwise the simulated cells are reused.
            if (ll.Count() < 1)
                re = clone.PlayerPickColor(self_id, pick);
            else
                re = clone.PlayerPickBoxes(self_id, pick, ll.Where(s => s.Key == pick).FirstOrDefault().Value);

            w.Tick("PickColor");

            // The result carries the clone's cells; the live board changes only in Play.
            result.NewMatrix = clone.Cells;
            result.message = EAI_play_result_message.OK;
            result.EndTime = DateTime.Now;
            result.duration = result.EndTime - result.StartTime;
            result.ElapsedTime = "AI: " + w.Result(false);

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
        /// Write-only; the value is stored but cannot be read back.
        /// </summary>
        public TimeSpan duration { set { _duration = value; } }
        public int pickedColor { get; set; }

        public String ElapsedTime { set; get; }
        public AI_play_result()
        {

        }
    }
}
