/*
 * Drives a page-by-page help screen. Each button in btns shows the sprite at the same index in img
 * and slides the selector to that button's height. The back button and Escape both return through
 * the navigator.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class Screen_HowPlay : MonoBehaviour
{
    private GameScreen thisScreen = GameScreen.HowPlay;
    public bool Active { get { return Manager.instance.currentScreen == thisScreen; } }
    private Manager manager { get { return Manager.instance; } }
    private LevelStore store { get { return Manager.instance.globalStore.level; } }
    private GlobalStore globalStore { get { return Manager.instance.globalStore; } }

    public GameObject backBtn;
    public Button[] btns;
    public Sprite[] img;
    public Image pageImage;
    public Image selector;


    // Start is called before the first frame update
    void Start()
    {
        backBtn.GetComponent<Button>().onClick.AddListener(() => { manager.navigator.GoBack(); });


        for (int i = 0; i < btns.Count(); i++)
        {
            int id = i;
            btns[i].onClick.AddListener(() => { Btn_click(id); });
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Checking Active keeps Escape from navigating while another screen is shown.
        if(Active && Input.GetKeyDown(KeyCode.Escape))
        {
            manager.navigator.GoBack();
        }
    }

    /// <summary>
    /// btns and img are paired by index, so img needs at least as many sprites as there are
    /// buttons; the selector keeps its own x and z.
    /// </summary>
    void Btn_click(int id)
    {
        pageImage.sprite = img[id];
        Vector3 pos = btns[id].transform.localPosition;
        selector.transform.localPosition = new Vector3(selector.transform.localPosition.x, pos.y, selector.transform.localPosition.z);
    }
}
