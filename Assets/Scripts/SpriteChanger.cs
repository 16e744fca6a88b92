/*
 * Holds the normal and highlighted sprites that the menu and option highlight code swaps onto an
 * Image.
 */
using UnityEngine;

public class SpriteChanger : MonoBehaviour {

    [SerializeField]
    private Sprite originalImage = null;
    [SerializeField]
    private Sprite hooveredImage = null;

    public Sprite OriginalImage
    {
        get
        {
            return originalImage;
        }
    }
    public Sprite HooveredImage
    {
        get
        {
            return hooveredImage;
        }
    }
}
