/*
 * Lets the player pick a cell style, a background and two player patterns. Each choice is mirrored
 * into user data, and the preview cells and the game screen's cell style are redrawn.
 * StartCallFromManager loads the stored indices into the selectors, builds sprite lists from the
 * selectors' children and draws once; only then does it subscribe the change handlers. Each
 * handler updates one stored index and one current value, then calls SetupStyle, which restyles
 * the previews, re-syncs them with the sample boxes and forwards the style to Screen_Game.
 */
using FillerEngine;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class Screen_settings : MonoBehaviour
{
    private GameScreen thisScreen = GameScreen.SettingsMenu;
    public bool Active { get { return Manager.instance.currentScreen == thisScreen; } }
    private Manager manager { get { return Manager.instance; } }
    private LevelStore store { get { return Manager.instance.globalStore.level; } }
    private GlobalStore globalStore { get { return Manager.instance.globalStore; } }

    /// <summary>
    /// The stored cell style is an index into this array, not an EBoxIcon value: the default 1
    /// selects Number, and 2 selects Logo.
    /// </summary>
    EBoxIcon[] allowedStyles = new[] { EBoxIcon.None, EBoxIcon.Number, EBoxIcon.Logo };
    public GameObject backBtn;
    public Text infoText;
    

    


    public MonoBox[] previewPrefab;
    public HorizontalSelector[] horizontalSelector;
    public SelectList selectList_cellStyle;

    

    //Item preview settings
    private Box[] boxes;

    private Color[] Colors;
    Sprite[] sprites_bg;
    Sprite[] sprites_p1;
    Sprite[] sprites_p2;

    Sprite current_bg;
    Sprite current_p1;
    Sprite current_p2;
    EBoxIcon current_style;
    // Start is called before the first frame update
    void Start()
    {
        // Leaving through the back button saves user data after navigating back.
        backBtn.GetComponent<Button>().onClick.AddListener(() => { manager.navigator.GoBack(); SaveLoad.SaveUserData(); });
    }

    //Запускается из менеджера
    public void StartCallFromManager()
    {
        UserDataStore store = manager.globalStore.userData;
        //Данные для примеров 
        boxes = new Box[] {
            new Box(0, 0, 1) { player = new BoxPlayer() { id = 1 }, value = 1 },
            new Box(0, 0, 2) { value = 3 },
            new Box(0, 0, 3) { player = new BoxPlayer() { id = 2 }, value = 2 }
        };
        Colors = new Color[] { new Color32(255, 255, 255, 255), new Color32(124, 130, 255, 255), new Color32(255, 250, 37, 255), new Color32(0, 190, 32, 255), new Color32(255, 73, 73, 255), new Color32(214, 160, 00, 255) };
        // Sprites are read in child order, the same order HorizontalSelector uses for its indices,
        // so selector value i names sprite i. Selector 0 supplies backgrounds, and selectors 1 and
        // 2 supply the two player patterns.
        this.sprites_bg = horizontalSelector[0].group.Childs().Select(s => s.GetComponent<Image>().sprite).ToArray();
        this.sprites_p1 = horizontalSelector[1].group.Childs().Select(s => s.GetComponent<Image>().sprite).ToArray();
        this.sprites_p2 = horizontalSelector[2].group.Childs().Select(s => s.GetComponent<Image>().sprite).ToArray();
        int styleValue = store.sel_cell_style;
        current_style = allowedStyles[styleValue];
        // Setting the toggle and selector values here can raise their events, but the handlers are
        // added only further down, so loading neither writes back to the store nor redraws early.
        // Both components must already have run their own Start, because their lists are filled
        // there.
        selectList_cellStyle.SetValue(styleValue);

        horizontalSelector[0].Value = store.sel_cell_bg;
        horizontalSelector[1].Value = store.sel_cell_p1;
        horizontalSelector[2].Value = store.sel_cell_p2;
      


        this.current_bg = sprites_bg[horizontalSelector[0].Value];
        this.current_p1 = sprites_p1[horizontalSelector[1].Value];
        this.current_p2 = sprites_p2[horizontalSelector[2].Value];
        SetupStyle();
        this.selectList_cellStyle.onCkeckTrue += (int id, Toggle toggle) =>
        {
            store.sel_cell_style = id;
            current_style = allowedStyles[id];

            SetupStyle();
        };
        this.horizontalSelector[0].OnValueChange += (id) =>
        {
            store.sel_cell_bg = id;
            this.current_bg = sprites_bg[id];
            SetupStyle();
        };

        this.horizontalSelector[1].OnValueChange += (id) =>
        {
            store.sel_cell_p1 = id;
            this.current_p1 = sprites_p1[id];
            SetupStyle();
        };

        this.horizontalSelector[2].OnValueChange += (id) =>
        {
            store.sel_cell_p2 = id;
            this.current_p2 = sprites_p2[id];
            SetupStyle();
        };
    }

    // Update is called once per frame
    void Update()
    {
        if (Active && Input.GetKeyDown(KeyCode.Escape))
        {
            manager.navigator.GoBack();
        }
    }

    //Перефомируем превью в соответствии с настройками
    private void SetupStyle()
    {
        foreach (var item in previewPrefab)
        {
            item.SetupCellIcon(current_style, current_bg, current_p1, current_p2, Colors);
        }
        UpdatePreiewes();
        Screen_Game game = manager.canvas_Game.GetComponent<Screen_Game>();
        game.SetCellStyle(current_style, current_bg, current_p1, current_p2);
    }

    //Обновляет превью в соответствии с боксами-примерами
    private void UpdatePreiewes()
    {
        // Preview i shows sample box i, so previewPrefab can hold at most the three boxes built in
        // StartCallFromManager.
        for (int i = 0; i < previewPrefab.Count(); i++)
        {
            previewPrefab[i].SyncCellIcon(boxes[i]);
        }
    }
}
