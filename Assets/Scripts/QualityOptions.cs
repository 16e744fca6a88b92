/*
 * Three-step quality picker (low, middle, high) moved left and right while its option row is
 * selected. Input runs through a gate that yields a single step per push and repeats every
 * inputDelay seconds while held; each step applies a Unity quality level and lights the matching
 * child. The chosen step is static, so it carries across scene loads.
 */
using UnityEngine;
using UnityEngine.UI;

public class QualityOptions : OptionBase
{
    /// <summary>
    /// Step index from 0 to 2 that also indexes this object's children for highlighting.
    /// </summary>
    public static int selectedQuality = 0;

    [SerializeField]
    private float inputDelay = 0.5f;
    private float timer = 0f;

    private bool hadLastInput = false;
    private int selectionChange = 0;
    /// <summary>
    /// Direction of the step that opened the gate, used to reopen it early when the stick reverses.
    /// </summary>
    private int selectionChangeSafe = 0;

    private int currentQuality = 0;

    // Update is called once per frame
    void Update ()
    {
        if(isSelected == true)
        {
            GetSelectionChange();

            // A step applies only if it keeps selectedQuality within 0 to 2; a push past either
            // end is ignored.
            if(HasXAxisInput() && selectionChange != 0 && selectedQuality + selectionChange >= 0 && selectedQuality + selectionChange <= 2)
            {
                selectedQuality += selectionChange;

                SetQualityLevel();

                HighlightSelected();
            }
        }
    }

    /// <summary>
    /// selectionChange is nonzero only on the frame the gate opens, and 0 while it stays shut.
    /// Holding right with inputDelay 0.5 at 60 fps steps on the first frame, builds timer for about
    /// 30 frames, reopens, and steps again on the next frame.
    /// </summary>
    private void GetSelectionChange()
    {
        if(hadLastInput == false)
        {
            hadLastInput = true;

            if(GetValueChange() > 0)
            {
                selectionChange = 1;
                selectionChangeSafe = 1;
            }
            else if(GetValueChange() < 0)
            {
                selectionChange = -1;
                selectionChangeSafe = -1;
            }
            else
            {
                selectionChangeSafe = 0;
                hadLastInput = false;
            }
        }
        else
        {
            selectionChange = 0;
            timer += Time.deltaTime;

            bool changeIsSmaller = GetValueChange() < 0 && selectionChangeSafe > 0;
            bool changeIsGreater = GetValueChange() > 0 && selectionChangeSafe < 0;

            // The gate reopens when input stops, when the push reverses, or when the hold time
            // reaches inputDelay.
            if (GetValueChange() == 0 || changeIsSmaller || changeIsGreater || timer >= inputDelay)
            {
                selectionChangeSafe = 0;
                timer = 0;
                hadLastInput = false;
            }
        }
    }

    /// <summary>
    /// Maps steps to the ends and middle of the project's quality list; with 6 levels, steps 0, 1
    /// and 2 give levels 0, 3 and 5. The second argument true also applies expensive changes.
    /// </summary>
    private void SetQualityLevel()
    {
        int qualityLevel = 0;

        switch (selectedQuality)
        {
            case 0:
                qualityLevel = 0;
                break;
            case 1:
                qualityLevel = QualitySettings.names.Length / 2;
                break;
            case 2:
                qualityLevel = QualitySettings.names.Length - 1;
                break;
            default:
                qualityLevel = QualitySettings.names.Length / 2;
                break;
        }

        QualitySettings.SetQualityLevel(qualityLevel, true);
    }

    private void HighlightSelected()
    {
        GameObject child;

        for (int i = 0; i < transform.childCount; i++)
        {
            child = transform.GetChild(i).gameObject;

            if (child.GetComponent<Image>() != null && child.GetComponent<SpriteChanger>())
            {
                child.GetComponent<Image>().sprite = child.GetComponent<SpriteChanger>().OriginalImage;
            }
            if (child.GetComponent<Text>() != null)
            {
                child.GetComponent<Text>().color = new Color(50f / 255f, 50f / 255f, 50f / 255f);
            }

            if (i == selectedQuality)
            {
                if (child.GetComponent<Image>() != null && child.GetComponent<SpriteChanger>() != null)
                {
                    child.GetComponent<Image>().sprite = child.GetComponent<SpriteChanger>().HooveredImage;
                }
                if (child.GetComponent<Text>() != null)
                {
                    child.GetComponent<Text>().color = new Color(0, 140f / 255f, 255f / 255f);
                }
            }
        }
    }

    private void Awake()
    {
        // Levels 2 to 3 map to step 1 and levels 4 and up to step 2; below 2 the static value is
        // left as it was.
        currentQuality = QualitySettings.GetQualityLevel();

        if (currentQuality >= 2 && currentQuality < 4)
        {
            selectedQuality = 1;
        }
        if(currentQuality >= 4)
        {
            selectedQuality = 2;
        }

        // Set before any Update, since OptionBase starts the threshold at 0.
        inputThreshhold = 0.25f;

        HighlightSelected();
    }
}
