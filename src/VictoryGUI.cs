/*
 * Runs a timed text sequence on guiText and coordinates with Update through the load flag. While
 * load is true, Update shows a random percentage every frame like a loading counter. While it is
 * false, Update jitters the text sideways and stops the audio. Intro plays the audio each time it
 * turns load back on, so sound only runs during these counter phases. The phases last 1 s, 1 s and
 * 0.1 s, and they separate "VICTORY", "IS YOURS" and the closing lines.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class VictoryGUI : MonoBehaviour
{
    /// <summary>
    /// Starts true, so the counter shows from the first frame.
    /// </summary>
    public bool load = true;
   
    void Start()
    {
        StartCoroutine(Intro());
    }

    public IEnumerator Intro()
    {
        yield return new WaitForSeconds(1);
        load = false;
        guiText.text = "VICTORY";
        yield return new WaitForSeconds(2);
        load = true;
        // Update keeps the audio playing only until load turns false again.
        audio.Play();
        yield return new WaitForSeconds(1);
        load = false;
        guiText.text = "IS YOURS";
        yield return new WaitForSeconds(2);
        load = true;
        audio.Play();
        yield return new WaitForSeconds(0.1f);
        // load stays false from here on, so the remaining text keeps jittering.
        load = false;
        guiText.text = "AND THE BEST";
        yield return new WaitForSeconds(1f);
        guiText.text = "PLAYER";
        yield return new WaitForSeconds(1);
        guiText.text = "IS";
        yield return new WaitForSeconds(0.5f);
        // The dots step every 0.5 s through four full rounds of one to three dots and two more
        // steps, then the last word follows 0.1 s later.
        guiText.text = ".";
        yield return new WaitForSeconds(0.5f);
        guiText.text = "..";
        yield return new WaitForSeconds(0.5f);
        guiText.text = "...";
        yield return new WaitForSeconds(0.5f);
        guiText.text = ".";
        yield return new WaitForSeconds(0.5f);
        guiText.text = "..";
        yield return new WaitForSeconds(0.5f);
        guiText.text = "...";
        yield return new WaitForSeconds(0.5f);
        guiText.text = ".";
        yield return new WaitForSeconds(0.5f);
        guiText.text = "..";
        yield return new WaitForSeconds(0.5f);
        guiText.text = "...";
        yield return new WaitForSeconds(0.5f);
        guiText.text = ".";
        yield return new WaitForSeconds(0.5f);
        guiText.text = "..";
        yield return new WaitForSeconds(0.5f);
        guiText.text = "...";
        yield return new WaitForSeconds(0.5f);
        guiText.text = ".";
        yield return new WaitForSeconds(0.5f);
        guiText.text = "..";
        yield return new WaitForSeconds(0.1f);
        guiText.text = "FRIENDSHIP";
	}

    void Update()
    {
        if (load)
        {
            // A float from 0 to 100, printed with default float formatting and a percent sign.
            guiText.text = string.Empty + Random.Range(0f, 100f) + "%";
        }
        else
        {
            Vector2 offset = guiText.pixelOffset;
            // An integer from -2 to 1 pixels, reset every frame.
            offset.x = Random.Range(-2, 2);
            guiText.pixelOffset = offset;
            // Called every frame while not loading, so audio started by Intro stops as soon as
            // load turns false.
            audio.Stop();
        }
    }
}
