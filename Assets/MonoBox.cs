/*
 * Draws one board cell. SetupCellIcon picks a display style and stores the sprites and colour
 * table. SyncCellIcon then repaints the cell from a Box: it tints the background by the box value
 * and shows the owner as a number, an icon or a swapped background sprite. The background Image is
 * fetched only in SetupCellIcon, so that call must come before SyncCellIcon or SetCell.
 */
using FillerEngine;
using UnityEngine;
using UnityEngine.UI;

public class MonoBox : MonoBehaviour
{
      [Header("Objects")]
      public Text label;
      public Image icon;
      Image bg;

      [Header("Sprites")]
      public Sprite background;
      public Sprite spritePlayer, spriteAI;
      public Color[] Colors;

      EBoxIcon icon_style = EBoxIcon.Number;

      public void SetCellRotation(bool isRushMode = false)
      {
            if (label.IsNotNull()) label.transform.localEulerAngles = isRushMode ? Vector3.forward : Vector3.zero;
            if (icon.IsNotNull()) icon.transform.localEulerAngles = isRushMode ? Vector3.forward : Vector3.zero;
            // In rush mode the whole cell turns -90 degrees around z.
            transform.localEulerAngles = isRushMode ? Vector3.forward * -90 : Vector3.zero;
      }

      public void SetupCellIcon(EBoxIcon icon_style, Sprite bg, Sprite player, Sprite AI, Color[] colors)
      {
            this.bg = GetComponent<Image>();
            this.icon_style = icon_style;
            // Each style shows only the label or only the icon; Logo shows neither and relies on
            // the background sprite.
            label.gameObject.SetActive(icon_style == EBoxIcon.Number);
            icon.gameObject.SetActive(icon_style == EBoxIcon.Icon || icon_style == EBoxIcon.IconColored);
            this.bg.sprite = bg;
            background = bg;
            spritePlayer = player;
            spriteAI = AI;
            Colors = colors;
      }

      public void SyncCellIcon(Box box)
      {
            bool hasPlayer = box.player.IsNotNull();
            // box.value indexes Colors directly, so the array needs an entry for every value a box
            // can hold.
            Color color = Colors[box.value];
            this.bg.color = color;
            switch (icon_style)
            {
                  case EBoxIcon.Number:
                        SetLabel(hasPlayer ? box.player.id.ToString() : string.Empty);
                        break;
                  case EBoxIcon.Icon:
                  case EBoxIcon.IconColored:
                        // On an empty box the icon is hidden and keeps its last sprite.
                        this.icon.gameObject.SetActive(hasPlayer);
                        if (hasPlayer)
                        {
                              // Player id 1 gets spritePlayer; any other id gets spriteAI.
                              bool otherPlayer = box.player.id != 1;
                              this.icon.sprite = otherPlayer ? spriteAI : spritePlayer;
                              if (icon_style == EBoxIcon.IconColored) this.icon.color = Colors[box.value];
                        }
                        break;
                  case EBoxIcon.Logo:
                        if (hasPlayer)
                        {
                              bool otherPlayer = box.player.id != 1;
                              this.bg.sprite = otherPlayer ? spriteAI : spritePlayer;
                        }
                        else this.bg.sprite = background;
                        break;
            }
      }

      public void SetCell(string label, Sprite bg, Color color, Sprite icon, Color iconColor)
      {
            if (label.IsNotNull()) SetLabel(label);
            if (bg.IsNotNull()) this.bg.sprite = bg;
            if (color.IsNotNull()) this.bg.color = color;
            if (icon.IsNotNull()) this.icon.sprite = icon;
            if (iconColor.IsNotNull()) this.icon.color = iconColor;
      }

      public void SetLabel(string text)
      {
            label.text = text;
      }
}
