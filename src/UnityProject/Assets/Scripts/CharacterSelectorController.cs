/*
 * Title-screen picker between two characters. Update moves the highlight with the d-pad, stick, or
 * A/D and arrow keys, and onSelected animates and tints the chosen entry while fading the other.
 * Confirming the already highlighted entry saves the choice and fades into StartCutScene, which
 * moves the camera, starts the cut scene and hides the title canvas.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharacterSelectorController : MonoBehaviour {

	/// <summary>
	/// players and images are indexed by PlayerGender value, 0 for Male and 1 for Female, so images
	/// needs at least as many entries as players.
	/// </summary>
	public PlayerMenuAnimator[] players;
	public Image[] images;
	public PlayerGender selected;
	public Color solidColor;
	public Color fadedColor;

    public Transform mainCamera;
    public GameObject titleMenuCanvas;
    public CutSceneSpawner cutScene;

	public enum PlayerGender{
		Male,
		Female
	}

	void Start(){
		onSelected(PlayerGender.Male, false);
	}

	void Update(){
		if(InputController.getInput() == InputController.InputType.Controller) {
			if(GPInputController.getInstance().getSoloGamePad().getDpadRightButton().down)
				onSelected(PlayerGender.Female, false);
			if(GPInputController.getInstance().getSoloGamePad().getDpadLeftButton().down)
				onSelected(PlayerGender.Male, false);
			// Holding the stick past 0.8 re-selects every frame. Passing false keeps this from
			// starting the game.
			if(GPInputController.getInstance().getSoloGamePad().getLeftAnalog().xAxis.value > 0.8f)
				onSelected(PlayerGender.Female, false);
			if(GPInputController.getInstance().getSoloGamePad().getLeftAnalog().xAxis.value < -0.8f)
				onSelected(PlayerGender.Male, false);
			// A uses the default canSelectStart of true, so it confirms the current highlight.
			if(GPInputController.getInstance().getSoloGamePad().getAButton().down)
				onSelected(selected);
		}else if(InputController.getInput() == InputController.InputType.MouseKeyboard) {
			if(Input.GetKeyDown(KeyCode.D) || Input.GetKeyDown(KeyCode.RightArrow))
				onSelected(PlayerGender.Female, false);
			if(Input.GetKeyDown(KeyCode.A) || Input.GetKeyDown(KeyCode.LeftArrow))
				onSelected(PlayerGender.Male, false);
		}
	}

	public void onSelected(PlayerGender playerGender, bool canSelectStart = true){
		for (int i = 0; i < players.Length; i++) {
			players[i].animate = (i == (int)playerGender);
			images[i].color = (i == (int)playerGender) ? solidColor : fadedColor;
		}

		// selected is compared before it is overwritten, so the first choice of a new entry only
		// highlights it and choosing it again starts the game.
		if (playerGender == selected && canSelectStart) {
            Debug.Log("Start Game With Gender: " + selected);
            OMOPlayerPrefs.SetInt("PlayerSelectedGender", (int)selected);
		    TitleScreenBlackScreenFade.fadeInOut(StartCutScene);
		}

		selected = playerGender;
		
	}

    public void StartCutScene(bool b) {
        mainCamera.position = new Vector3(-50f, 0f, -10f);
        cutScene.startCutScene();
        titleMenuCanvas.gameObject.SetActive(false);
    }

    public void onPlayerSelected(int id) {
        // A UI id of 0 maps to Male and 1 to Female, and confirming is allowed.
        onSelected((PlayerGender)id);
    }

}
