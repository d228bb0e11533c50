/*
 * Swaps the intruder image between sprites: the three pose methods set one sprite at once, and
 * both animations step through two frames 0.05 seconds apart before settling on sprites[6], the
 * same sprite Outside uses. The array needs at least seven entries.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Intruder : MonoBehaviour
{
    [SerializeField] Image intruder;
    [SerializeField] Sprite[] sprites;

    public void DoorwayAnim() => StartCoroutine(DoorwayAnimCoroutine());
    public void WardrobeAnim() => StartCoroutine(WardrobeAnimCoroutine());
    public void Outside() => intruder.sprite = sprites[6];
    public void InDoorway() => intruder.sprite = sprites[0];
    public void BehindWardrobe() => intruder.sprite = sprites[3];

    /// <summary>
    /// StartCoroutine does not stop an earlier run, so starting a second animation before the first
    /// ends lets both write the sprite.
    /// </summary>
    IEnumerator DoorwayAnimCoroutine()
    {
        yield return new WaitForSeconds(0.05f);
        intruder.sprite = sprites[1];

        yield return new WaitForSeconds(0.05f);
        intruder.sprite = sprites[2];

        yield return new WaitForSeconds(0.05f);
        intruder.sprite = sprites[6];
        yield return null;
    }

    IEnumerator WardrobeAnimCoroutine()
    {
        yield return new WaitForSeconds(0.05f);
        intruder.sprite = sprites[4];

        yield return new WaitForSeconds(0.05f);
        intruder.sprite = sprites[5];

        yield return new WaitForSeconds(0.05f);
        intruder.sprite = sprites[6];
        yield return null;
    }

}
