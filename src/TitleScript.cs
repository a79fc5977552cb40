/*
 * Runs a title and level-select screen built from seven letter objects. Start sets up a gradient
 * backdrop and launches the Intro coroutine, which animates the letters and colors each one by its
 * saved record. After that, Update turns touches or mouse clicks into raycasts and starts
 * SelectLevel or Refresh. These coroutines and Update share fields such as wait, wTimer, x,
 * newFOV, shakeMgt, blinked and newText: wait blocks input while a coroutine runs, and x is
 * nonzero while a letter is picked.
 */
using UnityEngine;
using System.Collections;
[System.Serializable]
public class TitleScript : MonoBehaviour{
public Color tColor = Color.black;
public Color cColor = Color.gray;
public static Color bColor = Color.black;
/// <summary>
/// Layer that holds the gradient plane; GradientStart clamps it to 0..31 so the masks built from it
/// stay inside an int's 32 bits.
/// </summary>
int gradientLayer = 7;
Camera gradientCam;
Mesh mesh;
GameObject gradientPlane;
Material mat;
Transform timer;
Color sc;
Color tc;
Color cc;
Color bc;
/// <summary>
/// Each band color closes 2*deltaTime of its remaining gap to sc per call; with a 0.02 fixed step
/// that is 4% per call. The color order matches the vertex pairs: top (0,1), middle (2,3) and
/// bottom (4,5).
/// </summary>
public void GradientUpdate () {
tc=Color.Lerp(tc,sc,Time.deltaTime*2);
cc=Color.Lerp(cc,sc,Time.deltaTime*2);
bc=Color.Lerp(bc,sc,Time.deltaTime*2);
mesh.colors=new Color[]{tc,tc,cc,cc,bc,bc};
Vector3 gradientAngles=gradientCam.transform.eulerAngles;
// The backdrop roll follows the picked letter, e.g. x of 1 gives 5 degrees.
gradientAngles.z=x*5;
gradientCam.transform.eulerAngles=gradientAngles;}
public void GradientStart () {
gradientLayer = Mathf.Clamp (gradientLayer, 0, 31);
// The main camera clears only depth and drops the gradient layer, so the backdrop drawn first by
// the lower-depth camera stays visible behind it.
camera.clearFlags = CameraClearFlags.Depth;
camera.cullingMask = camera.cullingMask & ~(1 << (gradientLayer & 31));
gradientCam=(new GameObject("GradientCam",typeof(Camera))).camera;
gradientCam.depth=camera.depth-2;
gradientCam.farClipPlane=2;
gradientCam.isOrthoGraphic=true;
gradientCam.orthographicSize=2.5f;
gradientCam.cullingMask=1<<(gradientLayer & 31);
gradientCam.backgroundColor=Color.black;
mesh=new Mesh();
// The mesh is two 20-wide quads stacked from y 4 to 0 and from 0 to -4 at z 1, inside the far clip
// of 2. An orthographic size of 2.5 shows only y -2.5..2.5, so the edges lie outside the view.
mesh.vertices=new Vector3[] {
new Vector3(-10,4,1),
new Vector3(10,4,1),
new Vector3(-10,0,1),
new Vector3(10,0,1),
new Vector3(-10,-4,1),
new Vector3(10,-4,1)
};
mesh.triangles=new int[] {
0, 1, 2,
1, 3, 2,
2, 3, 4,
3, 5, 4};
// The shader binds only position and vertex color, so the colors written to mesh.colors paint the
// plane directly.
mat=new Material( "Shader \"Vertex Color Only\"{Subshader{BindChannels{Bind \"vertex\", vertex Bind \"color\", color}Pass{}}}");
gradientPlane=new GameObject("Gradient", typeof (MeshFilter), typeof (MeshRenderer));
(gradientPlane.GetComponent(typeof (MeshFilter)) as MeshFilter).mesh=mesh;
gradientPlane.renderer.material=mat;
gradientPlane.layer=gradientLayer;
// All six vertices start at sc, which Start sets to black.
mesh.colors=new Color[]{sc,sc,sc,sc,sc,sc};
StartCoroutine(Intro());}
public static bool on;
bool started = false;
Transform music;
public AudioClip[] sounds;
public GameObject[] letters;
public bool wait = true;
public string[] rules;
/// <summary>
/// Callers pass 0, 1, 2 or 3 (the int Random.Range(0,2) yields 0 or 1), so sounds needs at least
/// four clips.
/// </summary>
public void PlaySound(int index){
audio.clip=sounds[index];
audio.volume=Random.Range(0.25f,0.5f);
audio.pitch=Random.Range(0.85f,1f);
audio.Play();}
/// <summary>
/// Resets the static and scene state, then zooms in to 0.1 so the later lerp toward newFOV plays as
/// a zoom out.
/// </summary>
public void Start () {
material.SetColor("_TintColor",Color.black);
sc = Color.black;
off = false;
Time.timeScale=1;
Color textColor=text.color;
textColor.a=0;
text.color=textColor;
camera.orthographicSize = 0.1f;
newFOV = 0.7f;
blinked = -1;
sW = Screen.width;
sH = Screen.height;
newText = "super fast avoid-‘em-up";
wait = true;
i = 0;
music = transform.Find("MusicChild");
sparks=GameObject.Find("Sparks");
// Letters at indices up to this stored value are playable; the rest are shown black.
progressInt = PlayerPrefs.GetInt("Progress Int");
TimerScript.oldM=0;
GradientStart ();}
public static int progressInt;
public float xOffset;
public float yOffset;
public Vector3 offset;
GameObject sparks;
public GameObject quad;
int blinked;
float newFOV;
int newLevel;
public Color redLvlColor;
public Camera backCam;
public string[] levels;
public bool loading;
public static int levelIndex;
public TextMesh text;
public bool start;
public Transform target;
RaycastHit hit;
int sW;
int sH;
int y;
int i;
Vector3 shakeV;
float shakeMgt;
public int n;
public float x = 0;
float wTimer;
string newText;
public Transform tip;
bool off;
public Material material;
/// <summary>
/// First drops the letters from index 6 down to 0 and then flashes them left to right. Next it
/// colors each letter by its record: 60 or more is magenta, any other nonzero record is cyan, zero
/// is green and also sets blinked. Because the loop counts down, blinked ends on the lowest
/// unplayed index.
/// </summary>
System.Collections.IEnumerator Intro () {
newFOV = 0.9f;
progressInt = PlayerPrefs.GetInt("Progress Int");
Vector3 pos = transform.position;
pos.y = 1;
transform.position = pos;
shakeMgt=1;
yield return new WaitForSeconds(.25f);
i = 6;
while (i > -1) {
PlaySound(Random.Range(0,2));
Vector3 letterPos=letters[i].transform.localPosition;
letterPos.y=0.5f;
letters[i].transform.localPosition=letterPos;
yield return new WaitForSeconds(0.05f);
letters[i].renderer.materials[1].color=Color.gray;
letters[i].renderer.materials[0].color=Color.black;
i--;}
yield return new WaitForSeconds(0.25f);
// The int Random.Range(-1,1) returns -1 or 0, and Mathf.Sign(0) is 1, so each sign is ±1. The
// magnitudes are whole numbers, 10..19 and 10..14.
xOffset=Mathf.Sign(Random.Range(-1,1))*Random.Range(10,20);
yOffset=Mathf.Sign(Random.Range(-1,1))*Random.Range(10,15);
offset=new Vector3(xOffset,yOffset,0);
i = 0;
while (i < letters.Length) {
letters[i].renderer.materials[1].color=Color.white;
yield return new WaitForSeconds(0.05f);
PlaySound(Random.Range(0,2));
letters[i].renderer.materials[1].color=Color.gray;
i++;}
yield return new WaitForSeconds(.5f);
PlaySound(3);
text.color=Color.white;
camera.orthographicSize = 0.1f;
i = 6;
while (i > -1) {
if(i<=progressInt){
float record=PlayerPrefs.GetFloat("NewRecord"+i);
if (record>=60)
letters[i].renderer.materials[0].color=Color.magenta;
else if(record!=0)
letters[i].renderer.materials[0].color=Color.cyan;
else {
letters[i].renderer.materials[0].color=Color.green;
blinked=i;}}
else letters[i].renderer.materials[0].color=Color.black;
letters[i].transform.eulerAngles=new Vector3(0, 180, 0)+offset;
letters[i].renderer.materials[1].color=Color.white;
// Shows one letter per physics step.
yield return new WaitForFixedUpdate();
i--;}
shakeMgt=0.75f;
music.audio.time=0;
sparks.particleSystem.Play();
sparks.audio.pitch=Random.Range(0.75f,1.25f);
sparks.audio.Play();
newFOV=1.1f;
tc=Color.green;
cc=Color.blue;
bc=Color.black;
material.SetColor("_TintColor",new Color(1,0.2f,0));
quad.particleSystem.Play();
pos = transform.position;
pos.y = 0.9f;
transform.position = pos;
// Clearing wait lets Update accept input.
wait=false;}
/// <summary>
/// Clears the selection (x = 0) and blocks input until wTimer runs out. A record above 30 raises
/// the stored progress to i+1: a record of 45 at index 2 with progress 2 unlocks index 3.
/// </summary>
System.Collections.IEnumerator Refresh () {
wait = true;
wTimer = 1;
x = 0;
Vector3 pos=transform.position;
pos.x-=Random.Range(0f,0.25f);
transform.position=pos;
sparks.particleSystem.Play();
sparks.audio.pitch=Random.Range(0.75f,1.25f);
sparks.audio.Play();
tc=Color.green;
cc=Color.blue;
bc=Color.black;
newFOV=1.1f;
shakeMgt=Random.Range(0.5f,1.5f);
xOffset=Mathf.Sign(Random.Range(-1,1))*Random.Range(10,20);
yOffset=Mathf.Sign(Random.Range(-1,1))*Random.Range(10,15);
offset=new Vector3(xOffset,yOffset,0);
i = 6;
while (i > -1) {
PlaySound(Random.Range(0,2));
letters[i].transform.eulerAngles=new Vector3(0, 180, 0);
letters[i].renderer.materials[1].color=Color.black;
yield return new WaitForSeconds(0.05f);
letters[i].transform.eulerAngles=new Vector3(0, 180, 0)+offset;
letters[i].renderer.materials[1].color=Color.white;
if(i<=progressInt){
float record=PlayerPrefs.GetFloat("NewRecord"+i);
if (record>30&&PlayerPrefs.GetInt("Progress Int")<i+1){
PlayerPrefs.SetInt("Progress Int",i+1);
progressInt=i+1;}
if (record>=60)
letters[i].renderer.materials[0].color=Color.magenta;
else if(record!=0)
letters[i].renderer.materials[0].color=Color.cyan;
else {
letters[i].renderer.materials[0].color=Color.green;
// levelIndex is static, so it survives the scene load, and the level just played does not blink.
if(i!=levelIndex)
blinked=i;}}
else letters[i].renderer.materials[0].color=Color.black;
i--;}
wait = false;
if(progressInt==0)
newText="tap the first letter";
else
newText="super fast avoid-‘em-up";}
/// <summary>
/// Reads the hit stored by Update's raycast. A gray letter is one marked locked by an earlier
/// selection, and tapping it refreshes. A green base marks an unplayed level or the letter picked
/// on the previous call, and tapping it loads the level. Any other color selects the letter and
/// shows its record.
/// </summary>
System.Collections.IEnumerator SelectLevel () {
wait = true;
wTimer = 1;
text.lineSpacing=0;
GameObject hitObj = hit.collider.gameObject;
shakeMgt+=Random.Range(0f,0.5f);
if (hitObj.renderer.materials[0].color == Color.gray) {
StartCoroutine(Refresh());
yield break;}
if (hitObj.renderer.materials[0].color == Color.green) {
PlaySound(1);
bc = Color.gray;
cc = Color.black;
tc = Color.black;
off=true;
material.SetColor("_TintColor",Color.black);
quad.particleSystem.Stop();
y = 0;
// Finds the index of the hit letter among the seven.
for (; y <7; y++)
if (hitObj == letters[y]) {
levelIndex = y;
blinked=y;}
newFOV = 0.6f;
Color textColor=text.color;
textColor.a=0;
text.color=textColor;
shakeMgt=.5f;
i = 6;
while (i > -1) {
PlaySound(Random.Range(0,2));
if (letters[i] != hitObj) {
Vector3 letterPos=letters[i].transform.localPosition;
letterPos.y=0.4f;
letters[i].transform.localPosition=letterPos;
yield return new WaitForSeconds(0.05f);
letters[i].renderer.materials[1].color=Color.gray;
letters[i].renderer.materials[0].color=Color.black;
letters[i].transform.localEulerAngles=new Vector3(0, 180, 0);
}
yield return new WaitForSeconds(0.01f);
i--;}
yield return new WaitForSeconds(1);
i = 6;
while (i > -1) {
PlaySound(Random.Range(0,2));
// Clearing blinked first stops Update from recoloring a letter that is being hidden.
if(i==blinked)blinked=-1;
letters[i].renderer.materials[0].color=Color.clear;
letters[i].renderer.materials[1].color=Color.clear;
yield return new WaitForSeconds(0.05f);
i--;}
Application.LoadLevel("Bridge");
yield break;}
// Restores every letter's look before the hit letter is highlighted.
y = 0;
while (y < 7) {
if (letters[y].renderer.materials[0].color != new Color(0,.9f,0) || letters[y].renderer.materials[0].color != Color.gray) {
letters[y].transform.localEulerAngles = new Vector3(0, 180, 0)+offset;
letters[y].renderer.materials[1].color = Color.white;
if(y<=progressInt){
float record=PlayerPrefs.GetFloat("NewRecord"+y);
if (record>=60)
letters[y].renderer.materials[0].color=Color.magenta;
else if(record!=0)
letters[y].renderer.materials[0].color=Color.cyan;
else {
letters[y].renderer.materials[0].color=Color.green;
blinked=y;}}
else letters[y].renderer.materials[0].color=Color.black;}
if (hitObj == letters[y]) {
PlaySound(2);
letters[y].transform.eulerAngles=new Vector3(10, 180, 0);
letters[y].renderer.materials[1].color=Color.white;
// A nonzero x pans the camera, music and text toward the letter and tilts the view. It also makes
// a later tap that misses the letters call Refresh.
x = letters[y].transform.position.x;
newFOV = 0.8f;
if(y<=progressInt){
bc = Color.blue;
letters[y].renderer.materials[0].color=Color.green;
string recordName="NewRecord"+y;
float record=PlayerPrefs.GetFloat(recordName);
float minutes=Mathf.Floor(record);
float seconds=Mathf.Floor(record*100)-minutes*100;
string sec;
// A null string concatenates as empty, so only seconds below 10 get a leading "0".
if(seconds>=10)sec=null;
else sec="0";
if(record!=0)
newText="^\nbest "+minutes+":"+sec+seconds;
else if(progressInt==0)newText="^\nand again";
else
newText="^\nnew level";}
	
		else{
			bc = Color.gray;
			cc = Color.black;
			tc = Color.black;
			newText="^\nlocked";
			letters[y].renderer.materials[0].color=Color.gray;}}
		y++;}
	wait = false;}
public void FixedUpdate () {GradientUpdate();}
public void Update () {
if(Input.GetButtonDown("Fire3")) {
}
if(Input.GetKeyDown(KeyCode.Escape))Application.Quit();
if(!wait&&Input.GetKeyDown(KeyCode.Q))StartCoroutine(Refresh());
// Music pitch eases to 1 when idle, to 0.5 while a coroutine runs and to 0 once a level is
// launching.
music.audio.pitch=Mathf.Lerp(music.audio.pitch,!wait?1:(off?0:.5f),Time.deltaTime*10);
music.audio.pan=x*1.2f;
music.audio.volume=!wait?newFOV-.1f:.5f;
// wTimer falls from 1 to 0 in about 0.2 s and is then pinned at 0, because input below waits for
// exactly 0.
if (wTimer > 0)wTimer -= Time.deltaTime * 5;
else wTimer = 0;
camera.orthographicSize = Mathf.Lerp(camera.orthographicSize ,newFOV, Time.deltaTime * 15);
// The back camera tracks newFOV directly, e.g. 1.1 gives 99 degrees.
backCam.fieldOfView=90*newFOV;
// Shake decays at 2.5 per second down to a floor of 0.15, so a slight jitter always remains.
if(shakeMgt>.15f)
shakeMgt-=Time.deltaTime*2.5f;
else 
shakeMgt=0.15f;
if(x==0){
}else
text.lineSpacing=Mathf.Lerp(text.lineSpacing,.5f,Time.deltaTime*7.5f);
// Pitch follows |x| and roll follows 10x, each with a random jitter within ±shakeMgt.
shakeV=new Vector3(Mathf.Abs(x)+Random.Range(-shakeMgt,shakeMgt),180+Random.Range(-shakeMgt,shakeMgt),x*10+Random.Range(-shakeMgt,shakeMgt));
transform.eulerAngles=shakeV;
Vector3 textPos=text.transform.position;
textPos.x=x;
text.transform.position=textPos;
Vector3 pos=transform.position;
pos.x = Mathf.Lerp(transform.position.x, x/2,Time.deltaTime * 5);
transform.position=pos;
pos=transform.position;
pos.z = Mathf.Lerp(transform.position.z, 2 ,Time.deltaTime * 5);
transform.position=pos;
// The blinked letter flickers each frame among black, red, blue and magenta. This is skipped while
// the hint reads new level or and again, unless a launch is under way.
if(newText!="^\nnew level"&&newText!="^\nand again"||off)
if(blinked>-1)letters[blinked].renderer.materials[0].color=new Color(Random.Range(0,2),0,Random.Range(0,2));
if (!wait && wTimer == 0) {
if (text.text != newText)
text.text = newText;
// Only the first touch counts. The raycast starts at the touch's world point and goes along -z for
// up to 10 units.
if (Input.touchCount > 0) {
Touch o = Input.GetTouch(0);
if(o.phase==TouchPhase.Began){
if (Physics.Raycast(Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position), -Vector3.forward, out hit, 10))
StartCoroutine(SelectLevel());
else if(x==0)fPos=new Vector2(o.position.x,o.position.y);
else StartCoroutine(Refresh());}
if (!wait && x==0&&o.phase==TouchPhase.Moved) {
sPos=new Vector2(o.position.x,o.position.y);
// Screen y grows upward, so dragging up by more than a quarter of the screen height while nothing
// is picked refreshes.
if((fPos-sPos).y<-sH*.25f)StartCoroutine(Refresh());}}else {
// With no touches, a mouse release does the same job.
if (Input.GetButtonUp("Fire1")) {
if (Physics.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), -Vector3.forward, out hit, 10))
StartCoroutine(SelectLevel());
else if(x!=0)StartCoroutine(Refresh());}}
} else {
// While input is blocked, the label shows a random percentage each frame in place of newText.
percents="%"+Random.Range(0f,100f).ToString();
text.text= percents;


}}
Vector2 fPos;
Vector2 sPos;
string percents;}
