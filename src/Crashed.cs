/*
 * Runs a crash and level-select screen. Activating the object scores the finished run against a
 * stored best time, then animates a row of letter objects whose face colors show each level's
 * state, then waits for input. Crash starts the Refresh coroutine, which reveals the letters one
 * by one; SelectLevel reacts to a raycast hit on a letter; Off sweeps the letters green and
 * deactivates the object, optionally restarting the player. Update eases zoom, pan and shake
 * toward values those methods set, and reads input only after wait is false and wTimer has run
 * down. Letter face colors double as selection state that SelectLevel reads back.
 */
using UnityEngine;
using System.Collections;

public class Crashed : MonoBehaviour
{
    public GameObject[] letters;
    public TextMesh textMesh;
    public LayerMask layerUI;
    float currentRecord;
    int currentLevelIndex;
    /// <summary>
    /// Set by PlayerScore when the run's time is at least the stored best; Refresh reads it right
    /// after.
    /// </summary>
    bool newRec;
    public AudioClip[] sounds;
    public string[] songNames;
    public TimerScript timerScript;
    /// <summary>
    /// Shared loop counter; Refresh and Off both step this field across their yields instead of a
    /// local.
    /// </summary>
    int i;
    Vector3 shakeV;
    public float shakeMgt;
    public Vector3 offset;
    int y;
    public Font mFont;
    public Font gFont;
    float gTimer;
    int sW, sH;
    public GUISkin skin;
    string recordName;
    public Color redColor;
    /// <summary>
    /// Index of a letter with no stored time, which Update flashes; -1 means none.
    /// </summary>
    int blinked;
    RaycastHit hit;
    /// <summary>
    /// While true, Update ignores input and shows scrambled text instead of newText.
    /// </summary>
    bool wait;
    /// <summary>
    /// x is the world x of the selected letter, with 0 meaning none is selected; newFOV is the
    /// target orthographic size; wTimer is a short input lockout counting down from 1.
    /// </summary>
    float xOffset,
          yOffset,
          x,
          newFOV,
          wTimer;
    string newText;
    int newZ;
    Vector2 fPos, sPos;
    public GUIText cText;
    public float zRandom;
    void Start()
    {
        // Hidden at load; later activations run OnEnable, which drives the screen.
        gameObject.SetActive(false);
        currentLevelIndex = TitleScript.levelIndex;
        // GUIText positions are in viewport units, so this centers the text near the top of the
        // screen.
        cText.transform.position = new Vector3(0.5f, 0.9f, 0);
        // Font size scales with screen height, e.g. 1080 pixels gives 54.
        cText.fontSize = Screen.height / 20;
    }//void Start


    void PlaySound(int index)
    {
        audio.clip = sounds[index];
        audio.volume = Random.Range(0.75f, 1f);
        audio.pitch = Random.Range(0.85f, 1f);
        audio.Play();
    }


    void OnEnable()
    {
        recordName = "NewRecord" + currentLevelIndex;
        // Larger times count as better: the stored best is replaced when lvlTimer is equal or
        // greater, and GetFloat returns 0 for a missing key, so a first run is always saved.
        // currentRecord keeps the previous best so PlayerScore can still compare against it.
        currentRecord = PlayerPrefs.GetFloat(recordName);
        if (currentRecord <= TimerScript.lvlTimer)
            PlayerPrefs.SetFloat(recordName, TimerScript.lvlTimer);

        blinked = -1;

        var textColor = cText.color;
        textColor.a = 0;
        cText.color = textColor;
        PlaySound(0);
        zRandom = Random.Range(-2.5f, 2.5f);
        // Resets every letter to face the camera with opaque edge (material 1) and face (material
        // 0) colors before Crash recolors them.
        for (i = 0; i < letters.Length; i++)
        {
            letters[i].transform.eulerAngles = new Vector3(0, 180, 0);
            var edgeColor = letters[i].renderer.materials[1].color;
            edgeColor.a = 1;
            letters[i].renderer.materials[1].color = edgeColor;
            var faceColor = letters[i].renderer.materials[0].color;
            faceColor.a = 1;
            letters[i].renderer.materials[0].color = faceColor;
        }
        Crash();
    }//void OnEnable

    void OnDisable()
    {
        camera.orthographicSize = 0.1f;
        wait = false;
        StopAllCoroutines();
    }//void OnDisable

    public void Crash()
    {
        newFOV = 0.1f;
        wait = true;
        wTimer = 1;
        newRec = false;
        // Builds newText and sets newRec, which the color loop below reads.
        PlayerScore();
        // Restores timeScale to 1 so WaitForSeconds in the coroutines and Time.deltaTime in Update
        // advance normally.
        Time.timeScale = 1;
        sW = Screen.width;
        sH = Screen.height;
        textMesh.gameObject.SetActive(true);
        CameraScript.newFOV = 20;
        // Reloads unlock progress so letters past it show as locked.
        TitleScript.progressInt = PlayerPrefs.GetInt("Progress Int");
        shakeMgt = 0.75f;
        for (i = 0; i < letters.Length; i++)
        {
            letters[i].renderer.materials[1].color = Color.black;
            letters[i].renderer.materials[0].color = newRec ? Color.green : Color.white;
        }
        for (i = 0; i < letters.Length; i++)
        {
            PlaySound(Random.Range(0, 2));
            // Integer Random.Range excludes the upper bound, so each tilt is -5 to 4 degrees.
            xOffset = Random.Range(-5, 5);
            yOffset = Random.Range(-5, 5);
            offset = new Vector3(xOffset, yOffset, 0);
            letters[i].transform.eulerAngles = new Vector3(0, 180, 0) + offset;
            var value = Random.Range(0.5f, 0.55f);
            var position = letters[i].transform.localPosition;
            position.y = value;
            letters[i].transform.localPosition = position;
        }
        StartCoroutine(Refresh());
    }//void Crash


    /// <summary>
    /// Reveals the letters 0.05 seconds apart, tilting each by 10 to 19 degrees with a random sign
    /// and coloring its face by level state. Ends with wait false so Update accepts input; the
    /// newFOV of 1.1 and x of 0 mark the zoomed-out overview that Update tests.
    /// </summary>
    IEnumerator Refresh()
    {
        wait = true;
        newRec = false;
        PlayerScore();
        wTimer = 1;
        x = 0;
        newFOV = 1.1f;
        shakeMgt = shakeMgt + Random.Range(0.25f, 0.5f);
        for (i = 0; i < letters.Length; i++)
        {
            PlaySound(Random.Range(0, 2));
            // Random.Range(-1, 1) gives -1 or 0, and Mathf.Sign(0) is 1, so the sign is -1 or +1
            // with equal odds.
            xOffset = Mathf.Sign(Random.Range(-1, 1)) * Random.Range(10, 20);
            yOffset =  Mathf.Sign(Random.Range(-1, 1)) * Random.Range(10, 20);
            offset = new Vector3(xOffset, yOffset, 0);
            letters[i].renderer.materials[1].color = Color.gray;
            if (newRec) letters[i].renderer.materials[0].color = Color.green;
            else letters[i].transform.eulerAngles = new Vector3(0, 180, 0);
            var value = Random.Range(0.5f, 0.55f);
            var position = letters[i].transform.localPosition;
            position.y = value;
            letters[i].transform.localPosition = position;
            yield return new WaitForSeconds(0.05f);
            letters[i].transform.eulerAngles = new Vector3(0, 180, 0) + offset;
            letters[i].renderer.materials[1].color = Color.white;
            // Letters up to progressInt are unlocked; the rest get a black face.
            if (i <= TitleScript.progressInt)
            {
                var record = PlayerPrefs.GetFloat("NewRecord" + i);
                // A best above 30 seconds on level i unlocks level i+1, e.g. 31.2 on level 2 sets
                // progress to 3; progress is never lowered. Because progressInt rises inside the
                // loop, the next letter counts as unlocked in this same pass.
                if (record > 30 && PlayerPrefs.GetInt("Progress Int") < i + 1)
                {
                    PlayerPrefs.SetInt("Progress Int", i + 1);
                    TitleScript.progressInt = i + 1;
                }
                // 60 seconds or more gives magenta, any other stored time cyan; no time gives cyan
                // and marks the letter to blink unless it is the current level.
                if (record >= 60) letters[i].renderer.materials[0].color = Color.magenta;
                else if (record != 0) letters[i].renderer.materials[0].color = Color.cyan;
                else
                {
                    letters[i].renderer.materials[0].color = Color.cyan;
                    if (i != TitleScript.levelIndex) blinked = i;
                }
            }
            else letters[i].renderer.materials[0].color = Color.black;
        }//for i
        wait = false;
    }// IEnumerator Refresh


    /// <summary>
    /// Formats times as seconds:hundredths with leading zeros, e.g. 3.5 becomes 03:50. Chooses a
    /// hint on level 0 under 15 seconds, a new record when lvlTimer reaches currentRecord, else
    /// current time over best. Only the record case sets newRec, so callers reset it first.
    /// </summary>
    public void PlayerScore()
    {
        var sec = Mathf.Floor(currentRecord);
        var mls = Mathf.Floor(currentRecord * 100) - sec * 100;
        string mlsB, secB;
        // A null prefix adds nothing when concatenated, so values of 10 or more print as they are.
        mlsB = mls >= 10 ? null : "0";
        secB = sec >= 10 ? null : "0";
        var sec2 = Mathf.Floor(TimerScript.lvlTimer);
        var mls2 = Mathf.Floor(TimerScript.lvlTimer * 100) - sec2 * 100;
        string mlsB2, secB2;
        mlsB2 = mls2 >= 10 ? null : "0";
        secB2 = sec2 >= 10 ? null : "0";
        if (TitleScript.levelIndex == 0 && sec2 < 15)
            newText = "tap on black";
        else if(currentRecord <= TimerScript.lvlTimer)
        {
            newText = "new record " + secB2 + sec2 + ":" + mlsB2 + mls2;
            newRec = true;
        }
        else newText = "time " + secB2 + sec2 + ":" + mlsB2 + mls2 + "/" + secB + sec + ":" + mlsB + mls;
    }//void PlayerScore


	/// <summary>
	/// Handles the hit stored by Update's raycast. A green face is the current selection, so
	/// tapping it again launches that level; a gray face, a selected locked level, returns to the
	/// overview; any other letter becomes the new selection.
	/// </summary>
	public void SelectLevel()
    {
        wait = true;
        wTimer = 1;
        // Zeroing the spacing lets Update ease it back to 0.5, animating the text.
        textMesh.lineSpacing = 0;
        CameraScript.tc = Color.gray;
        shakeMgt = shakeMgt + Random.Range(0, 0.25f);
        GameObject go = hit.collider.gameObject;
        if (go.renderer.materials[0].color == Color.green)
        {
            PlaySound(1);
            // Maps the tapped object back to its index to pick the level.
            for (y = 0; y < letters.Length; y++)
                if (go == letters[y]) TitleScript.levelIndex = y;
            Camera.main.SendMessage("Ending");
            StartCoroutine(Off(false));
        }
        else if (go.renderer.materials[0].color == Color.gray) StartCoroutine(Refresh());
        else
        {
            for (y = 0; y < letters.Length; y++)
            {
                // Only the previous selection is green or gray, so only it is reset to its
                // level-state color.
                if ((letters[y].renderer.materials[0].color == Color.green) ||
                (letters[y].renderer.materials[0].color == Color.gray))
                {
                    xOffset = Mathf.Sign(Random.Range(-1, 1)) * Random.Range(10, 20);
                    yOffset = Mathf.Sign(Random.Range(-1, 1)) * Random.Range(10, 20);
                    offset = new Vector3(xOffset, yOffset, 0);


                    letters[y].transform.localEulerAngles = new Vector3(0, 180, 0) + offset;
                    letters[y].renderer.materials[1].color = Color.white;
                    if (y <= TitleScript.progressInt)
                    {
                        var record = PlayerPrefs.GetFloat("NewRecord" + y);
						if (record >= 60) letters[y].renderer.materials[0].color = Color.magenta;
						else if (record != 0) letters[y].renderer.materials[0].color = Color.cyan;
						else
						{
							letters[y].renderer.materials[0].color = Color.cyan;
							if (y != TitleScript.levelIndex) blinked = y;
						}
                    }
                    else letters[y].renderer.materials[0].color = Color.black;
                }
                if (go == letters[y])
                {
                    PlaySound(2);
                    letters[y].transform.eulerAngles = new Vector3(10, 180, 0);
                    letters[y].renderer.materials[1].color = Color.white;
                    // Update pans the view and text toward this x, and newFOV 0.8 zooms in.
                    x = letters[y].transform.position.x;
                    newFOV = 0.8f;
                    if (y <= TitleScript.progressInt)
                    {
                        // Green marks an unlocked selection and gray a locked one; these are the
                        // colors the branches at the top of this method test on the next tap.
                        letters[y].renderer.materials[0].color = Color.green;
                        var recordName = "NewRecord" + y;
                        var record = PlayerPrefs.GetFloat(recordName);
                        if (record > 0)
                        {
                            var sec = Mathf.Floor(record);
                            var mls = Mathf.Floor(record * 100) - sec * 100;
                            string mlsB, secB;
                            mlsB = mls >= 10 ? null : "0";
                            secB = sec >= 10 ? null : "0";
                            newText = "^\nbest " + secB + sec + ":" + mlsB + mls;
                        }
                        else
                            newText = "^\nnew level";
                    }
                    else
                    {
                        letters[y].renderer.materials[0].color = Color.gray;
                        newText = "^\nlocked";
                    }//else
                }//if go
            }//for y
            wait = false;
        }//else go
    }//void SelectLevel


	/// <summary>
	/// Turns every letter's face green, 0.025 seconds apart. When restart is true it sends Restart
	/// to the object named Player and sets shake, zoom and roll through CameraScript's static
	/// fields. Deactivating at the end triggers OnDisable, which resets the zoom for the next
	/// showing.
	/// </summary>
	public IEnumerator Off(bool restart)
    {
        wait = true;
        textMesh.gameObject.SetActive(false);
        shakeMgt = shakeMgt + Random.Range(0.25f, 0.5f);
        for (i = 0; i < letters.Length; i++)
        {
            PlaySound(Random.Range(0, 2));
            xOffset = Mathf.Sign(Random.Range(-1, 1)) * Random.Range(10, 20);
            yOffset =  Mathf.Sign(Random.Range(-1, 1)) * Random.Range(10, 20);
            offset = new Vector3(xOffset, yOffset, 0);
            letters[i].renderer.materials[1].color = Color.clear;
            letters[i].renderer.materials[0].color = Color.green;
            yield return new WaitForSeconds(0.025f);
            letters[i].renderer.materials[1].color = Color.clear;
			letters[i].transform.eulerAngles = new Vector3(Random.Range(0,5),180, 0);
		}
        if(restart)
        {
            GameObject.Find("Player").SendMessage("Restart");
            CameraScript.shakeMgt += 2.5f;
            CameraScript.newFOV = 90;
            CameraScript.on = true;
		    CameraScript.zAngle = 90 * Mathf.Sign(Random.Range(-1.0f, +1.0f));
        }

        var textColor = cText.color;
        textColor.a = 0;
        cText.color = textColor;
        gameObject.SetActive(false);
    }//void IEnumerator Off

	/// <summary>
	/// Eases zoom toward newFOV and this object's x toward x / 2.5, so a letter at x 5 pans toward
	/// 2. Applies shake every frame and reads input only when wait is false and wTimer is 0.
	/// </summary>
	public void Update()
    {
        var textColor = cText.color;
        // The hint text shows faintly only in the overview that Refresh sets up.
        if (x == 0 && newFOV == 1.1f)
            textColor.a = 0.2f;
		else textColor.a = 0;
        cText.color = textColor;

        if (x == 0) textMesh.characterSize = 0.02f;
        else textMesh.characterSize = 0.015f;
        // At 5 per second, a lockout starting at 1 lasts about 0.2 seconds.
        if (wTimer > 0) wTimer -= Time.deltaTime * 5;
        else wTimer = 0;
        camera.orthographicSize = Mathf.Lerp(camera.orthographicSize, newFOV, Time.deltaTime * 15);
        var value = Mathf.Lerp(transform.position.x, x / 2.5f, Time.deltaTime * 5);
        var position = transform.position;
        position.x = value;
        transform.position = position;
        // Shake decays 2.5 per second down to a floor of 0.035, so a small tremor always remains.
        if (shakeMgt > 0.035f) shakeMgt -= Time.deltaTime * 2.5f;
        else shakeMgt = 0.035f;
        var newX = x;
        var transformPos = textMesh.transform.position;
        transformPos.x = newX;
        textMesh.transform.position = transformPos;
        textMesh.lineSpacing = Mathf.Lerp(textMesh.lineSpacing, 0.5f, Time.deltaTime * 7.5f);

        if(!wait && wTimer == 0)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                // Escape leaves with levelIndex -1 and no restart.
                TitleScript.levelIndex = -1;
			    Camera.main.SendMessage("Ending");
                StartCoroutine(Off(false));
            }
            var r = Random.Range(0,3);
            // Each frame the blinking letter's face becomes black, red, blue or magenta at random.
            if (newText != "^\nnew level" && blinked > -1)
                letters[blinked].renderer.materials[0].color =
                    new Color(Random.Range(0, 2), 0, Random.Range(0, 2));


            textMesh.text = newText;
            if (Input.GetKeyDown(KeyCode.X))
                StartCoroutine(Off(true));

			if (Input.touchCount > 0)
            {
                Touch touch = Input.GetTouch(0);

                if (touch.phase == TouchPhase.Began)
                {
                    // Rays run 10 units toward negative z from the touch point, so a hit means a
                    // letter was touched. On a miss, a zoomed-in view returns to the overview; in
                    // the overview the miss records the start of a possible swipe.
                    Vector3 origin = camera.ScreenToWorldPoint(Input.GetTouch(0).position);
                    if (Physics.Raycast(origin, -Vector3.forward, out hit, 10))
                        SelectLevel();
					else if(x != 0) StartCoroutine(Refresh());
                    else fPos = new Vector2(touch.position.x, touch.position.y);
                }
                if (!wait)
                {
                    //Swipe
                    if(x == 0 && touch.phase == TouchPhase.Moved)
                    {
                        sPos = new Vector2(touch.position.x, touch.position.y);
                        var endPos = fPos - sPos;
                        // Screen y grows upward, so this fires when the finger moves up by more
                        // than a quarter of the screen height, e.g. 270 pixels on a 1080-high
                        // screen.
                        if (endPos.y < -sH * 0.25f)
                        {
                            wait = true;
                            TitleScript.levelIndex = -1;
			                Camera.main.SendMessage("Ending");
                            StartCoroutine(Off(false));
                        }
                    }
                    // Lifting the finger in the overview restarts the level, unless a swipe above
                    // has already set wait.
                    if (touch.phase == TouchPhase.Ended && x == 0)
                    {
                        StartCoroutine(Off(true));
                    }
                }//if !wait
            }//touch
            else if (Input.GetButtonUp("Fire1"))
            {
                // Mouse release uses the same raycast; a miss restarts in the overview or returns
                // to it when zoomed in.
                Vector3 origin = camera.ScreenToWorldPoint(Input.mousePosition);
                if (Physics.Raycast(origin, -Vector3.forward, out hit, 10)) SelectLevel();
                else if (x == 0) StartCoroutine(Off(true)); 
                else StartCoroutine(Refresh()); 
            }
        }//if !wait
        else
        {
            // While waiting, the text shows a random percentage that changes every frame.
            var e = Random.Range(0f,100f);
            textMesh.text = "%"+e;
        }
        shakeV.x = Random.Range(-shakeMgt, shakeMgt);
        shakeV.y = 180 + Random.Range(-shakeMgt, shakeMgt);
        // Roll adds this showing's zRandom, 10 degrees per unit of x and the shake.
        shakeV.z = zRandom + x * 10 + Random.Range(-shakeMgt, shakeMgt);
        transform.eulerAngles = shakeV;
    }//void Update
}
