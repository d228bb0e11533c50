/*
 * Flickers the title sprite until the vault is opened. Update alternates between the lit and dark
 * sprites, holding the dark one for 0.05–0.2 seconds and the lit one for 0.1–1.5 seconds.
 * OpenVault ends the cycle for good by setting unlocked and showing the open sprite.
 */
using UnityEngine;

public class TitleFlicker : MonoBehaviour
{

    [SerializeField] private Sprite lightOn;
    [SerializeField] private Sprite lightOff;
    [SerializeField] private Sprite open;
    [SerializeField] private SpriteRenderer titleSlide;

    private float timer;

    private bool lightIsOn = true;

    private bool unlocked = false;

    private void Update()
    {
        if (!unlocked){
            // The timer counts down while positive; a swap happens only once it reaches zero or
            // below.
            if (timer > 0f) {
                timer -= Time.deltaTime;
            }
            else
            {
                if (lightIsOn) {
                    lightIsOn = false; 
                    titleSlide.sprite = lightOff;
                    timer = Random.Range(0.05f,0.2f);
                }
                else
                {
                    lightIsOn = true;
                    titleSlide.sprite = lightOn;
                    timer = Random.Range(0.1f,1.5f);
                }    
            }     
        }
    }
    public void OpenVault()
    {
        unlocked = true;
        titleSlide.sprite = open;
    }
}
