/*
 * Each click plays the lamp sound, flips isOn and swaps the bed-view sprite. Turning it on offers
 * an "Exit Bed" button that calls Travel.ToBedroomFromBed.
 */
using UnityEngine;
using UnityEngine.UI;

public class Lamp : MonoBehaviour
{
    [SerializeField] Image lampImage;
    [SerializeField] Sprite bedviewLampOn;
    [SerializeField] Sprite bedviewLampOff;
    public bool isOn = false;
    public void ClickLamp()
    {
        AudioManager.Play("lamp");
        isOn = !isOn;
        if (isOn)
        {
            lampImage.sprite = bedviewLampOn;
            Buttons.NewButton2("Exit Bed", () => Travel.ToBedroomFromBed());
        }
        else
        {
            lampImage.sprite = bedviewLampOff;
            // Turning it off clears the buttons, so the exit is removed.
            Buttons.Clear();
        }
    }
}
