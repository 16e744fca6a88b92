/*
 * Horizontal slider from 0 to 100 shown as an Image fill while its option row is selected. Each
 * frame a push changes the value by GetValueChange's ±1, so at 60 fps a full sweep takes about 1.7
 * s; subclasses set currentValue before calling base.Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundOptions : OptionBase
{
    [SerializeField]
    private Image bar = null;

    protected float currentValue = 0f;

	protected virtual void Update ()
    {
        if (isSelected && HasXAxisInput())
        {
            // Out-of-range results are clamped to 0 or 100 instead of being rejected.
            if (currentValue + GetValueChange() <= 100f && currentValue + GetValueChange() >= 0)
            {
                currentValue += GetValueChange();
            }
            else if (currentValue + GetValueChange() > 100)
            {
                currentValue = 100;
            }
            else if (currentValue + GetValueChange() < 0)
            {
                currentValue = 0;
            }

            SetBarFill();
        }
    }

    protected virtual void Awake()
    {
        inputThreshhold = 0.1f;
        SetBarFill();
    }

    private void SetBarFill()
    {
        if (bar != null)
        {
            bar.fillAmount = currentValue / 100f;
        }
    }
}
