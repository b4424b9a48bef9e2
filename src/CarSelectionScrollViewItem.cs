/*
 * Shows one entry of a selection scroll list: a name, a sprite sized to its rect, and a black tint
 * when locked. The sprite is mirrored horizontally for the non-blue side. CreateScrollViewItem
 * sets the entry up once, and if it gets more than one sprite, Update then cycles through them
 * every half second of real time.
 */
using UnityEngine;
using UnityEngine.UI;

public class CarSelectionScrollViewItem : ScrollViewItem {
  public GameObject nameObj;
  public GameObject infobuttonObj;
  public GameObject imageObj;
  public GameObject questionMark;
  public GameObject trophyImage;
  public GameObject trophyLabel;

  [HideInInspector]
  public string name;
  [HideInInspector]
  public Sprite[] sprites;
  public int objectId;
  public bool isLocked;

  private Image _image;
  private float _rotateInterval = 0.5f;
  private bool rotate;
  private float _timer;
  private int _frame;
  private Sprite[] rotatingSprites;
  private MenuHandler _menuHandlerScript;


  private void Update() {
    if (rotate) {
      // Unscaled time keeps the animation rate steady when game time is scaled or paused. For
      // example, with timeScale 0.5 each frame still lasts 0.5 real seconds.
      _timer += Time.unscaledDeltaTime;
      // Resetting the timer to zero drops any overshoot, so each step takes at least 0.5 s.
      if (_timer >= _rotateInterval) {
        _timer = 0.0f;

        // Each frame can have its own size, so the rect is resized to match before the sprite is
        // swapped in. With 3 sprites, _frame goes 0, 1, 2, 0. Because sprite 0 is already shown at
        // creation, it stays up about one second before frame 1 appears.
        _image.rectTransform.sizeDelta = new Vector2(rotatingSprites[_frame].rect.width,
                                                               rotatingSprites[_frame].rect.height);
        _image.sprite = rotatingSprites[_frame];
        _frame++;
        if (_frame >= rotatingSprites.Length) {
          _frame = 0;
        }
      }
    }
  }

  public void CreateScrollViewItem(string name, Sprite[] sprite, bool hasButton, bool hasQuestionMark, bool locked, Utils.ItemType itemType, bool isBlue) {
    this.name = name;
    isLocked = locked;

    if (sprite == null)
    {
      Debug.LogError("No sprite for: " + name);
    }
    _image = imageObj.GetComponent<Image>();
    _image.rectTransform.sizeDelta = new Vector2(sprite[0].rect.width, sprite[0].rect.height);
    if (isBlue == false)
    {
      // Negating the x scale mirrors the image for the non-blue side while keeping its size.
      _image.rectTransform.localScale = new Vector2(-(_image.rectTransform.localScale.x), _image.rectTransform.localScale.y);
    }
    if (locked)
    {
      _image.color = Color.black;
    }
    // Without an info button, the label shows the name, or the localized "locked" text when
    // locked. With a button, the name is stored but the label is hidden.
    if(hasButton == false)
    {
      infobuttonObj.SetActive(false);
      if (locked)
      {
        nameObj.GetComponent<Text>().text = SingletonBase<LocalizationManager>.Instance.GetString("locked");
      }
      else
      {
        nameObj.GetComponent<Text>().text = name;
      }
    }
    else
    {
      nameObj.GetComponent<Text>().text = name;
      nameObj.SetActive(false);
    }
    if(hasQuestionMark == false)
    {
      questionMark.SetActive(false);
    }

    SetImageContent(sprite[0]);
    // Only a multi-sprite array starts the animation, so a single sprite stays static.
    if (sprite.Length > 1) {
      rotatingSprites = sprite;
      rotate = true;
    }
  }

  private void SetImageContent(Sprite sprite) {
    _image.rectTransform.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
    _image.sprite = sprite;

    // If the item has a LayoutElement, its preferred size follows the sprite so a parent layout
    // can size the cell to fit.
    LayoutElement layout = GetComponent<LayoutElement>();
    if (layout != null) {
      layout.preferredWidth = sprite.rect.width;
      layout.preferredHeight = sprite.rect.height;
    }
  }
}
