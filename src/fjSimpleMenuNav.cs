/*
 * Builds a vertical menu by cloning template buttons, then drives it from fjButtonControls each
 * frame. Start records the current resolution's index, builds the menu once and highlights the
 * selection. Update turns stick or d-pad input into rate-limited vertical moves, which
 * SelectButton wraps and highlights, plus horizontal nudges and a delayed action press on the
 * selected button.
 */
using UnityEngine;


[System.Serializable]
public class fjSimpleMenuNav : MonoBehaviour {
  public string menuTitle = "settings";
  public TextDisplaySprites menuTitleDisplay;
  public fjMenuItem[] menuItems;
  protected System.Collections.Generic.List<fjSimpleMenuButton> menu;
  public fjSimpleMenuButton[] menuTemplate;

  protected float displacement = 0f;
  public float menuGap = 5f;
  protected bool inited = false;

  protected int lastSelectedItem = -1;
  protected int selectedItem;
  protected float lastChangeUp = 0;
  protected float lastChangeDown = 0;
  protected float lastChangeLeft = 0;
  protected float lastChangeRight = 0;

  protected float createMenuTime;
  public float changeInterval = 0.5f;
  public float delayForInteaction = 0.5f;


	public virtual void Start () {
    // fix menu default cursors
    Screen.lockCursor = false;
    Screen.showCursor = true;

    // find the index of the current resolution
    Debug.Log("cycle resolution");
    // Stays 0 when no listed resolution matches; with several matches, such as one size at
    // different refresh rates, the last one wins.
    int selectedResIdx = 0;
    int ci = 0;
    foreach (Resolution r in Screen.resolutions) {
      if (r.width == Screen.currentResolution.width) {
        if (r.height == Screen.currentResolution.height)
          selectedResIdx = ci;
      }
      ci++;
    }
    PlayerPrefs.SetInt("screenResolution", selectedResIdx);


    // Setting the vertical timers to now makes a stick held at start wait changeInterval before
    // moving; the horizontal timers stay 0 and respond at once.
    createMenuTime = Time.time;
    lastChangeUp = Time.time;
    lastChangeDown = Time.time;
    if (menuTitleDisplay) menuTitleDisplay.DrawText(menuTitle);
    PopulateMenu();
    SelectButton(selectedItem);
	}
  
  public virtual fjSimpleMenuButton CreateMenuItem(fjMenuItem item) {
    GameObject newItem = (GameObject)Instantiate(menuTemplate[item.useTemplate].gameObject, menuTemplate[item.useTemplate].gameObject.transform.position, menuTemplate[item.useTemplate].gameObject.transform.rotation);
    newItem.transform.parent = transform;
    fjSimpleMenuButton button;

    // Each clone is offset from its template's position by the running displacement, so items sit
    // menuGap apart in item order.
    newItem.transform.localPosition = new Vector3(newItem.transform.localPosition.x, newItem.transform.localPosition.y + displacement, newItem.transform.localPosition.z);
    displacement += menuGap;

    button = newItem.GetComponent<fjSimpleMenuButton>();
    // Read before the button is added to menu, so it equals the button's index in the list.
    button.selectionId = menu.Count;
    button.SetUp(item);
    button.SetParentMenu(gameObject.GetComponent<fjSimpleMenuNav>());
    return button;
  }

  public virtual void PopulateMenu() {
    if (inited) return;
    menu = new System.Collections.Generic.List<fjSimpleMenuButton>();
    foreach (fjMenuItem item in menuItems) {
      menu.Add(CreateMenuItem(item));
    }
    foreach (fjSimpleMenuButton item in menuTemplate) {
      item.gameObject.SetActive(false);
    }
    inited = true;
  }

	public virtual void Update () {
    float dx = 0; float dy = 0;
    int overideVal = 1;

    dx = fjButtonControls.GetInstance().GetAxis(fjPlayAxis.LeftX);
    dy = fjButtonControls.GetInstance().GetAxis(fjPlayAxis.LeftY);

    bool up = false;
    bool down = false;

    // Holding up repeats a step every changeInterval; it also backdates lastChangeDown so
    // reversing to down responds immediately.
    if (Time.time - lastChangeUp > changeInterval) {
      if (dy > 0.2f) {
        lastChangeUp = Time.time;
        lastChangeDown = Time.time - changeInterval;
        up = true;
      }
    }

    if (Time.time - lastChangeDown > changeInterval) {
      if (dy < -0.2f) {
        lastChangeDown = Time.time;
        lastChangeUp = Time.time - changeInterval;
        down = true;
      }
    }


    bool keyDown = fjButtonControls.GetInstance().GetDPADDOWNDown();
    bool keyUp = fjButtonControls.GetInstance().GetDPADUPDown();

    if (down || keyDown) selectedItem += overideVal;
    if (up || keyUp) selectedItem -= overideVal;
    SelectButton(selectedItem);

    // The flags are reused for the horizontal axis, where up means right and down means left.
    down = false;
    up = false;

    if (Time.time - lastChangeRight > changeInterval) {
      if (dx > 0.2f) {
        lastChangeRight = Time.time;
        lastChangeLeft = Time.time - changeInterval;
        up = true;
      }
    }

    if (Time.time - lastChangeLeft > changeInterval) {
      if (dx < -0.2f) {
        lastChangeLeft = Time.time;
        lastChangeRight = Time.time - changeInterval;
        down = true;
      }
    }

    keyDown = fjButtonControls.GetInstance().GetDPADRIGHTDown();
    keyUp = fjButtonControls.GetInstance().GetDPADLEFTDown();

    if (up || keyDown) menu[selectedItem].NudgeRight();
    if (down || keyUp) menu[selectedItem].NudgeLeft();

    // Nudges above still run during the startup delay; only the action press waits
    // delayForInteaction after the menu was created.
    if (Time.time - createMenuTime < delayForInteaction) return;
    if (fjButtonControls.GetInstance().GetAction1Down())
      menu[selectedItem].ActionButton();

	}


  public virtual void SelectButton(int selected) {
    selectedItem = selected;
    // Wraps by one step: with 3 items, 2 plus one gives 3, which becomes 0; 0 minus one gives -1,
    // which becomes 2.
    selectedItem = (selectedItem >= menu.Count) ? 0 : selectedItem;
    selectedItem = (selectedItem >= 0) ? selectedItem : menu.Count - 1;

    // lastSelectedItem starts at -1, so the first call only selects; later calls deselect the old
    // button before selecting the new one.
    if (lastSelectedItem != selectedItem) {
      if (lastSelectedItem > -1 && lastSelectedItem < menu.Count) menu[lastSelectedItem].DeSelect();
      if (selectedItem > -1 && selectedItem < menu.Count) menu[selectedItem].Select();
      lastSelectedItem = selectedItem;
    }
  }
}
