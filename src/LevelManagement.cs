/*
 * Sets up the level-select buttons up to the unlocked level, marks the current one, and loads the
 * chosen level scene; Escape or Back return to "Home".
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelManagement : MonoBehaviour
{
    [SerializeField] private Sprite unlockSprite;
    [SerializeField] private Sprite currentSprite;
    [SerializeField] private AudioClip clickSFX;
    [SerializeField] private Color textColor;
    [SerializeField] private GameObject comingSoon;

    [SerializeField] private Button[] levelButton;

    private void Start()
    {
        int level = DataManagement.instance.UnlockLevel;

        // Buttons from 0 through the unlocked index are set up; the array must hold at least
        // UnlockLevel + 1 entries, plus one more once that index reaches Config.maxLevel.
        for (int i = 0; i <= level; i++)
        {
            // Only the highest unlocked level uses currentSprite and the highlight colour.
            levelButton[i].gameObject.GetComponent<Image>().sprite = i == level ? currentSprite : unlockSprite;
            levelButton[i].gameObject.GetComponentInChildren<Text>().text = (i + 1).ToString();

            if (i == level && i < Config.maxLevel)
            {
                levelButton[i].gameObject.GetComponentInChildren<Text>().color = textColor;
            }

            // At the last level the highlight is skipped and the "coming soon" badge moves onto
            // the next button.
            if (i == level && i >= Config.maxLevel)
            {
                comingSoon.transform.parent = levelButton[i + 1].gameObject.transform;
                comingSoon.GetComponent<RectTransform>().anchoredPosition = new Vector2(-15, -5);
                comingSoon.SetActive(true);
            }

            AddListener(levelButton[i], i);
        }
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            SceneNavigation.instance.LoadScene("Home");
        }
    }

    public void Back()
    {
        AudioManagement.instance.PlayOneShot(clickSFX);
        SceneNavigation.instance.LoadScene("Home");
    }

    private void AddListener(Button button, int level)
    {
        // The lambda captures the parameter, so each button keeps its own index.
        button.onClick.AddListener(delegate { LoadLevel(level); });
    }

    private void LoadLevel(int level)
    {
        // Index 0 loads "Level 0" without storing CurrentLevel or playing the click; other indices
        // store the index and load "Level " + (index + 1).
        if (level == 0)
        {
            SceneNavigation.instance.LoadScene("Level " + level.ToString());
        }
        else
        {
            DataManagement.instance.CurrentLevel = level;
            AudioManagement.instance.PlayOneShot(clickSFX);
            SceneNavigation.instance.LoadScene("Level " + (level + 1).ToString());
        }
    }
}
