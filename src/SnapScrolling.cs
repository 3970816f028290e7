/*
 * Builds a horizontal carousel with one panel per available chicken and animates it every physics
 * step. Start places the panels side by side and stores each negated panel position as its content
 * offset. FixedUpdate finds the nearest panel and scales panels by distance. It also toggles the
 * selected and locked overlays from CharacterSelection and BuySkin, sets the icons, and eases the
 * content toward the selected character's panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class SnapScrolling : MonoBehaviour
{
    #region PUBLIC CONTROLLERS

    [Header("Controllers"), Range(1, 50)]
    public int panCount;
    [Range(0, 500)]
    public int panOffset;
    [Range(10, 50)]
    public float snapSpeed;
    [Range(2, 10)]
    public float scaleOffset;
    [Range(5, 20)]
    public float scaleSpeed;
    [Header("OtherObjects")]
    public GameObject panPrefab;
    public ScrollRect scrollRect;

    #endregion PUBLIC CONTROLLERS

    #region PRIVATE CONTROLLERS

    private GameObject[] instPans;
    private Vector2[] pansPos;
    private Vector2[] panScale;
    private RectTransform contentRect;
    private Vector2 contentVector;
    public int selectedPanID;
    private bool isScrolling;
    private CharacterSelection selectedCharacter;
    private BuySkin buySkin;
    public PlayerInformation playerInformation;

    #endregion PRIVATE CONTROLLERS

    // Start is called before the first frame update
    void Start()
    {
        GameObject CharactersList = GameObject.Find("CharactersList");
        selectedCharacter = CharactersList.GetComponent(typeof(CharacterSelection)) as CharacterSelection;

        buySkin = CharactersList.GetComponent(typeof(BuySkin)) as BuySkin;

        // The inspector panCount is overwritten with the chicken count, so the arrays match
        // availableChikens.
        panCount = playerInformation.characterClass.availableChikens.Count;
        contentRect = GetComponent<RectTransform>();
        instPans = new GameObject[panCount];
        pansPos = new Vector2[panCount];
        panScale = new Vector2[panCount];
        for (int i = 0; i < panCount; i++)
        {
            instPans[i] = Instantiate(panPrefab, transform, false);
            // Panel 0 keeps its instantiated position, and its pansPos entry stays (0,0).
            if (i != 0)
            {
                // Each panel sits right of the previous one by prefab width plus panOffset minus
                // the prefab's x scale; width 200, offset 50 and scale 1 give steps of 249.
                instPans[i].transform.localPosition = new
                    Vector2(instPans[i - 1].transform.localPosition.x - panPrefab.transform.localScale.x +
                    panPrefab.GetComponent<RectTransform>().sizeDelta.x +
                    panOffset, instPans[i].transform.localPosition.y);
                pansPos[i] = -instPans[i].transform.localPosition;
            }
        }
    }

    void FixedUpdate()
    {
        float nearestPos = float.MaxValue;
        for (int i = 0; i < panCount; i++)
        {
            // Distance is measured along x only; ties keep the lower index.
            float distance = Mathf.Abs(contentRect.anchoredPosition.x - pansPos[i].x);
            if (distance < nearestPos)
            {
                nearestPos = distance;
                selectedPanID = i;
            }
            // Nearer panels grow: with panOffset 100 and scaleOffset 2, distance 150 gives 1.33,
            // clamped to 1, and 400 gives 0.5, clamped to 0.85; distance 0 divides to infinity and
            // clamps to 1.
            float scale = Mathf.Clamp(1 / (distance / panOffset) * scaleOffset, 0.85f, 1f);
            // Each step eases part of the way toward the target scale, with t = scaleSpeed ×
            // fixedDeltaTime, e.g. 10 × 0.02 = 0.2.
            panScale[i].x = Mathf.SmoothStep(instPans[i].transform.localScale.x, scale, scaleSpeed * Time.fixedDeltaTime);
            panScale[i].y = Mathf.SmoothStep(instPans[i].transform.localScale.y, scale, scaleSpeed * Time.fixedDeltaTime);
            instPans[i].transform.localScale = panScale[i];

            if (selectedCharacter.GetIndex() != i)
            {
                instPans[i].transform.Find("Selected").GetComponent<Image>().enabled = false;
            }
            else
            {
                instPans[i].transform.Find("Selected").GetComponent<Image>().enabled = true;
            }

            // _isOwnedCharacter needs at least panCount entries; unowned skins show the Blocked
            // and BlockIcon images.
            if (buySkin._isOwnedCharacter[i])
            {
                instPans[i].transform.Find("Blocked").GetComponent<Image>().enabled = false;
                instPans[i].transform.Find("BlockIcon").GetComponent<Image>().enabled = false;
            }
            else
            {
                instPans[i].transform.Find("Blocked").GetComponent<Image>().enabled = true;
                instPans[i].transform.Find("BlockIcon").GetComponent<Image>().enabled = true;
            }

            instPans[i].transform.Find("Icon").GetComponent<Image>().sprite = playerInformation.characterClass.availableChikens[i].sprite;
        }
        // The content target comes from the selected character index, not from the nearest panel
        // found above.
        contentVector.x = Mathf.SmoothStep(contentRect.anchoredPosition.x, pansPos[selectedCharacter.GetIndex()].x, snapSpeed * Time.fixedDeltaTime);
        contentRect.anchoredPosition = contentVector;
    }

    public void Scrolling(bool scroll)
    {
        isScrolling = scroll;
    }
}
