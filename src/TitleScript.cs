/*
 * Draws a title screen with three buttons, each of which plays the click clip through
 * SoundScript's AudioSource, stores a GameState.mode and loads the "Main" scene. Two toggles write
 * the texture format and random scale choices straight into GameState every GUI pass. A
 * bottom-right close button quits the application. Start loads the button textures from Resources,
 * and OnGUI reads their sizes, so those textures must exist.
 */
using UnityEngine;

public class TitleScript : MonoBehaviour
{
    public GUIStyle startButton = new GUIStyle();
    public GUIStyle closeButton = new GUIStyle();
    public GUIStyleState styleState = new GUIStyleState();
    public GUIStyle textStyle = new GUIStyle();

    // Use this for initialization
    void Start()
    {
        textStyle.fontSize = 24;
        styleState.textColor = Color.white;
        textStyle.normal = styleState;

        startButton.alignment = TextAnchor.MiddleCenter;
        startButton.fontSize = 24;
        startButton.normal.background = Resources.Load("Buttons/start") as Texture2D;
        startButton.normal.textColor = Color.white;
        startButton.active.background = Resources.Load("Buttons/startClicked") as Texture2D;
        startButton.active.textColor = Color.white;

        closeButton.normal.background = Resources.Load("Buttons/close") as Texture2D;
        closeButton.active.background = Resources.Load("Buttons/close_p") as Texture2D;
    }

    // Update is called once per frame
    void Update()
    {
    }

    void OnGUI()
    {
        float basePosX = Screen.width / 2;
        float basePosY = Screen.height / 2;

        // Buttons are drawn at twice their texture size and centred on the screen. Example: a
        // 100x40 texture on an 800x600 screen gives a 200x80 button at x 300, with rows at y 130,
        // 260 and 390.
        int buttonWidth = startButton.normal.background.width * 2;
        int buttonHeight = startButton.normal.background.height * 2;
        float posX = basePosX - buttonWidth / 2;
        float posY = basePosY - buttonHeight / 2;
        
		if (GUI.Button(new Rect(posX, posY-130f, buttonWidth, buttonHeight), "1 Tex", startButton))
        {
			SoundScript.Instance().PlayOneShot(SoundScript.Instance().clip);
			GameState.mode = GameState.Mode.SingleChar;
            Application.LoadLevel("Main");
        }

		if (GUI.Button(new Rect(posX, posY, buttonWidth, buttonHeight), "2 Tex", startButton))
        {
			SoundScript.Instance().PlayOneShot(SoundScript.Instance().clip);
			GameState.mode = GameState.Mode.SingleTexture;
            Application.LoadLevel("Main");
        }

		if (GUI.Button(new Rect(posX, posY+130f, buttonWidth, buttonHeight), "8 Tex", startButton))
        {
			SoundScript.Instance().PlayOneShot(SoundScript.Instance().clip);
			GameState.mode = GameState.Mode.MultiTextures;
            Application.LoadLevel("Main");
        }

		// An unchecked toggle maps to DXT, so the GameState format is rewritten to PNG or DXT on
		// every GUI pass.
		bool isPng = (GameState.textureFormat == GameState.TextureFormat.PNG);
		isPng = GUI.Toggle (new Rect (basePosX + 200f, basePosY, 100f, 50f), isPng, "PNG");
		GameState.textureFormat = isPng ? GameState.TextureFormat.PNG : GameState.TextureFormat.DXT;

		GameState.withRandomScale = GUI.Toggle (new Rect (basePosX + 200f, basePosY+100f, 100f, 50f), GameState.withRandomScale, "Random Scale");

        int closeButtonWidth = closeButton.normal.background.width;
        int closeButtonHeight = closeButton.normal.background.height;

        // The close button is drawn at its texture's own size in the bottom-right corner with no
        // label.
        if (GUI.Button(new Rect(Screen.width - closeButtonWidth, Screen.height - closeButtonHeight, closeButtonWidth, closeButtonHeight), string.Empty, closeButton))
        {
            Application.Quit();
        }
    }
}
