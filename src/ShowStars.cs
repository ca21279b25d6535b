/*
 * Shows the end-of-level result panel, sliding it from y 1.3 down to 0. OnShow picks the visible
 * buttons, stars and message from Statistics and ShowQuestion.Corrects. UpdateInput turns a touch
 * on a button into saving statistics, destroying the Wagon and Main Camera objects, and loading
 * another scene.
 */
using UnityEngine;

public class ShowStars : MonoBehaviour {
	private Rect menuRect, registerRect, nextRect, restartRect;
	public GameObject Menu, Register, Next, StarsParent, TextParent, Restart;
	
	private static ShowStars _self = null;
	private static bool bShow = false, bHide = false;
	private float fTimer = 0;
	
	private void Awake () {
		_self = this;
		transform.position = new Vector3(0, 1.3f, 0);
		InitButtons();
	}
	
	/// <summary>
	/// On level 4, or on failure, Next is hidden; failure also shows Restart.
	/// </summary>
	public static void OnShow () {
		bShow = true;
		
		print (ShowQuestion.Corrects);
		
		if (Statistics.GetLevel() == 4)
			_self.Next.GetComponent<GUITexture>().enabled = false;
		
		if(!Statistics.IsSuccessful) {
			_self.Next.GetComponent<GUITexture>().enabled = false;
			_self.Restart.GetComponent<GUITexture>().enabled = true;	
		}
		
		// Only the star child matching Corrects exactly is enabled: 1 enables child 0, 3 enables
		// child 2, and 0 enables none.
		if(ShowQuestion.Corrects == 1) {
			_self.StarsParent.transform.GetChild(0).GetComponent<GUITexture>().enabled = true;	
		}
		if(ShowQuestion.Corrects == 2) {
			_self.StarsParent.transform.GetChild(1).GetComponent<GUITexture>().enabled = true;
		}
		if(ShowQuestion.Corrects == 3) {
			_self.StarsParent.transform.GetChild(2).GetComponent<GUITexture>().enabled = true;
		}
		if(Statistics.IsSuccessful) {
			// On level 4 the success text shows the three stored level scores plus the current
			// score.
			if(Statistics.GetLevel() == 4) {
				_self.TextParent.transform.GetChild(1).GetComponent<GUIText>().text = "Congratulation you finished the game!!!\n" +
					"Your Total Score: " + (Statistics.ScoreLvl1 + Statistics.ScoreLvl2 + Statistics.ScoreLvl3 + Statistics.GetScore());
			}
			_self.TextParent.transform.GetChild(1).GetComponent<GUIText>().enabled = true;
		}
		else
			_self.TextParent.transform.GetChild(0).GetComponent<GUIText>().enabled = true;	
	}
	
	public static void OnHide () {
		bHide = true;
	}
	
	/// <summary>
	/// t is fTimer itself, so each slide takes one second. Mathf.Lerp clamps t to 1 and then
	/// returns the exact endpoint, which lets the equality checks end the slide.
	/// </summary>
	private void Update () {
		if (!bHide && bShow) {
			fTimer += Time.deltaTime;
			
			float y = Mathf.Lerp(1.3f, 0, fTimer);
			
            Vector3 pos = gameObject.transform.position;
            pos.y = y;
            gameObject.transform.position = pos;
			
			if(y == 0) {
				bShow = false;
				fTimer = 0;
				InitButtons();
			}
		}
		
		if (!bShow && bHide) {
			fTimer += Time.deltaTime;
			
			float y = Mathf.Lerp(0, 1.3f, fTimer);
			
            Vector3 pos = gameObject.transform.position;
            pos.y = y;
            gameObject.transform.position = pos;
			
			if(y == 1.3f) {
				bHide = false;
				fTimer = 0;
				InitButtons();
			}
		}
		
		UpdateInput();
	}
	
	/// <summary>
	/// A touch counts in every phase except Ended and Canceled, so a held finger triggers on each
	/// frame. The rects come from the panel's last resting position.
	/// </summary>
	private void UpdateInput () {
		bool bMenu = false, bRegister = false, bNext = false, bRestart = false;
		
		foreach (Touch touch in Input.touches) {
			if(menuRect.Contains(touch.position) && touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled) 
				bMenu = true;
			
			if(registerRect.Contains(touch.position) && touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled) 
				bRegister = true;
			
			if(nextRect.Contains(touch.position) && touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled) 
				bNext = true;
			
			if(restartRect.Contains(touch.position) && touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled) 
				bRestart = true;
		}
		
		// Next and Restart respond only while their textures are enabled. Menu and Register have
		// no such check.
		if(bNext && Next.GetComponent<GUITexture>().enabled) {
			print ("next");
			Statistics.Save ();
			Destroy(GameObject.Find ("Wagon"));
			Destroy(GameObject.Find ("Main Camera"));
			
			Application.LoadLevel(Statistics.nextLevel);
		}
		
		if(bMenu) {
			print ("menu");
			Statistics.Save ();
			Destroy(GameObject.Find ("Wagon"));
			Destroy(GameObject.Find ("Main Camera"));
			
			Application.LoadLevel("main_menu");
		}
		
		if(bRegister) {
			print ("reg");
			Statistics.Save ();
			Destroy(GameObject.Find ("Wagon"));
			Destroy(GameObject.Find ("Main Camera"));
			
			Application.LoadLevel("priv_poly");
		}
		
		if (bRestart && Restart.GetComponent<GUITexture>().enabled) {
			print ("restart");
			Statistics.Save();
			Destroy(GameObject.Find ("Wagon"));
			Destroy(GameObject.Find ("Main Camera"));
			
			// Levels 1 to 4 reload their own scene; any other level number loads nothing.
			switch(Statistics.GetLevel()) {
				case 1:
					Application.LoadLevel("level_01");
					break;
				case 2:
					Application.LoadLevel("level_02");
					break;
				case 3:
					Application.LoadLevel("level_03");
					break;
				case 4:
					Application.LoadLevel("level_04");
					break;
			}
		}
	}
	
	/// <summary>
	/// Screen rects follow the panel's position, so they are read again whenever a slide finishes.
	/// </summary>
	private void InitButtons() {
		menuRect = Menu.GetComponent<GUITexture>().GetScreenRect();
		registerRect = Register.GetComponent<GUITexture>().GetScreenRect();
		nextRect = Next.GetComponent<GUITexture>().GetScreenRect();
		restartRect = Restart.GetComponent<GUITexture>().GetScreenRect();
	}
}
