/*
 * Slides a quiz panel from y 1.1 down to 0 and back, fills its texts from LoadQuestions.Questions,
 * and turns touches on the answer buttons into scoring. Ids below ConstAnswers.Length are constant
 * questions shown in order by ShowConstQuestion. Their chosen answer is stored rather than
 * counted, and OnShow draws a random unused id above them. Other classes use static flags and
 * _self to open and close the panel, so Awake must run before those calls. Button rects are cached
 * again after each slide, because screen rects depend on the panel's position.
 */
using UnityEngine;
using System.Collections;

public class ShowQuestion : MonoBehaviour {
	public GameObject QuestionTxt;
	public GameObject AnswerTxt1, AnswerTxt2, AnswerTxt3;
    
	public GUITexture internet;

	private Question current = null;
	private ArrayList UsedIds = new ArrayList ();
	private static ShowQuestion _self = null;
	private System.Random rand = new System.Random ();
    
    public int DebugQuestionNumber;
    public bool DebugShowQuestion;
	
	/// <summary>
	/// Its length of 8 sets how many leading ids count as constant questions.
	/// </summary>
	public static int[] ConstAnswers = new int[8];
	private static int constQid = 0;
	private static bool bShow = false;
	private static bool bHide = false;
	private static bool showStars = false;
	public static int Corrects = 0;
	private float fTimer = 0f;
	public Font tinyHudFont;
	public Font smallHudFont;
	public Font regularHudFont;
	public Font largeHudFont;
	                                 
	private void Awake() {
		_self = this;
		// Starts above the screen, where the show slide begins.
		transform.position = new Vector3(0, 1.1f, 0);
		LoadQuestions.Load ();
		
		SetFontSize();
		InitButtons();
		Corrects = 0;
	}
	
	/// <summary>
	/// An unused id fills the question and answer texts, with answers numbered from 1. Null slots
	/// are skipped, so a two-answer question leaves the third button hidden by SetQuestion.
	/// </summary>
	private void GetQuestion (int newId) {         
		if(!IsUsed(newId)) {  
			current = (Question) LoadQuestions.Questions[newId];
			
			SetQuestion(current.QuestionText);
			int i = 0;
			foreach(Answer a in current.Answers) {
				i++;
				if (a != null)
					SetAnswer(i, a.AnswerText);
			}
			
			UsedIds.Add(newId);	
			
			if (current.Url != string.Empty) {
				internet.enabled = true;	
			} else {
				internet.enabled = false;
			}
		} else {
			// A used id draws again recursively while UsedIds holds no more than MaxID ids. Once
			// more are used, the game is marked over.
			if(UsedIds.Count <= LoadQuestions.MaxID) {
			
            RandQuestion();
			} else {
				print ("That's all folks " + UsedIds.Count);
				Statistics.GameOver = 1;
			}
		}
	}
	
	private void RandQuestion() {
		// Random ids start past the constant questions so they are never drawn; the upper bound is
		// inclusive because Next excludes its maximum.
		int index = rand.Next(ConstAnswers.Length, LoadQuestions.MaxID + 1);
		
		GetQuestion(index);
	}
	
	/// <summary>
	/// constQid advances each call, so each constant question appears once. After the last one, the
	/// call only opens the stars panel once the race has finished.
	/// </summary>
	public static void ShowConstQuestion() {
		Move m = FindObjectOfType(typeof(Move)) as Move;
		
		if(constQid < ConstAnswers.Length) {
			Hud.OnPause();
			bShow = true;
			
			_self.GetQuestion(constQid++);
		} else {	
			if(m != null && m.RaceFinished)
				ShowStars.OnShow();
		}
	}
	
	/// <summary>
	/// Closes the pause menu first, so two overlays are not shown at once.
	/// </summary>
	public static void OnShow() {
		if(ShowPause.IsPause)
			ShowPause.OnHide();
		
		Hud.OnPause();
		bShow = true;
        
        _self.RandQuestion();
	}
	
	/// <summary>
	/// After a finished race the stars panel opens when the slide ends. Otherwise Hud.OnPause is
	/// called again.
	/// </summary>
	public static void OnHide() {
		Move m = FindObjectOfType(typeof(Move)) as Move;
		
		if (m != null && m.RaceFinished) {
			showStars = true;
		} else
			Hud.OnPause();
		bHide = true;
	}
	
	private void Update () {
		if (!bHide && bShow) {
			fTimer += Time.deltaTime;
			
			// t is fTimer times 3, so each slide lasts about a third of a second. Values under
			// 0.001 snap to 0 so the exact equality check can end the slide.
			float y = Mathf.Lerp(1.1f, 0, fTimer * 3);
			
			if(y < 0.001f)
				y = 0.0f;
			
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
			
			float y = Mathf.Lerp(0, 1.1f, fTimer * 3);

 			// Values above 1.099 snap to 1.1 so the exact equality check below can end the slide.
 			if(y > 1.099f) y = 1.1f;
			
        	Vector3 pos = gameObject.transform.position;
	        pos.y = y;
	        gameObject.transform.position = pos;
			
			if(y == 1.1f) {
				bHide = false;
				fTimer = 0;
				InitButtons();
				
				if (showStars) {
					ShowStars.OnShow();
					showStars = false;
				}
			}
		}
		
		UpdateInput();
        
        // An inspector switch shows any chosen id. Ids from 8 up bypass ShowConstQuestion and are
        // shown directly.
        if (DebugShowQuestion) {
            constQid = DebugQuestionNumber;
            DebugShowQuestion = false;
            if(constQid < ConstAnswers.Length)
                ShowConstQuestion();
            else {
                Hud.OnPause();
                bShow = true;
                GetQuestion(constQid);
            }
        }
	}
	
	/// <summary>
	/// Answers are read only while the Wagon's Move reports paused, or when there is no Wagon. If
	/// several buttons are touched, answer 1 beats 2 and 2 beats 3.
	/// </summary>
	private void UpdateInput() {
		GameObject wag = GameObject.Find("Wagon");
		if(wag != null && !wag.GetComponent<Move>().IsPaused)
			return;
		
		bool bA1 = false;
		bool bA2 = false;
		bool bA3 = false;
		bool bInternet = false;
		
		// A touch counts only on the frame it begins, so a held finger answers or opens the link once.
        foreach (Touch touch in Input.touches) {
			if(A1Rect.Contains(touch.position) && touch.phase == TouchPhase.Began) 
				bA1 = true;
			
			if(A2Rect.Contains(touch.position) && touch.phase == TouchPhase.Began) 
				bA2 = true;
			
			if(AnswerTxt3.activeSelf && A3Rect.Contains(touch.position) && touch.phase == TouchPhase.Began) 
				bA3 = true;
			
			if (internetRect.Contains(touch.position) && touch.phase == TouchPhase.Began)
				bInternet = true;
		}
			
		if (bA1) {
			CheckAnswer(0);			
		} else if(bA2) {
			CheckAnswer(1);	
		} else if(bA3) {
			CheckAnswer(2);
		}
		
		if (bInternet) {
			Application.OpenURL(current.Url);
		}
		
		if (bA1 || bA2 || bA3) {
			CartAnimations.Audio.MenuClick.Play();	
		}
	}
	
	Rect A1Rect;
	Rect A2Rect;
	Rect A3Rect;
	Rect internetRect;
	
	private bool IsUsed (int id) {
		return UsedIds.Contains (id);	
	}
	
	private void SetQuestion(string text) {
		QuestionTxt.GetComponentInChildren<GUIText>().text = text;
		AnswerTxt3.SetActive(false);
	}
	
	private void SetAnswer(int id, string text) {
		switch(id) {
		case 1:
			AnswerTxt1.GetComponentInChildren<GUIText>().text = text;
			break;
		case 2:
			AnswerTxt2.GetComponentInChildren<GUIText>().text = text;
			break;
		case 3:
			AnswerTxt3.SetActive(true);
			AnswerTxt3.GetComponentInChildren<GUIText>().text = text;
			break;
		}
	}
	
	/// <summary>
	/// Widths up to 480 take the tiny font, up to 800 the small one, and 1280 or more the large
	/// one; widths from 801 to 1279 keep the fonts already set.
	/// </summary>
	private void SetFontSize() {
		GUIText[] texts = GetComponentsInChildren<GUIText>();
		if(Screen.width <= 480) {
			foreach (GUIText t in texts)
				t.font = tinyHudFont;
		} else if (Screen.width <= 800) {
			foreach (GUIText t in texts)
				t.font = smallHudFont;
		} else if(Screen.width >= 1280) {
			foreach (GUIText t in texts)
				t.font = largeHudFont;
		}
	}
	
	/// <summary>
	/// id is the 0-based answer slot. For a constant question it is stored in ConstAnswers.
	/// Otherwise AnswerdQuestions rises and every Collectable either switches mesh or, from the
	/// third answer, is deactivated.
	/// </summary>
	private void CheckAnswer(int id) {
		if (current.ID < ConstAnswers.Length) {
			ConstAnswers[current.ID] = id;
		} else {
			Statistics.AnswerdQuestions ++;
			foreach(Collectable c in FindObjectsOfType(typeof(Collectable))) {
				if (Statistics.AnswerdQuestions < 3)
					c.NextMesh();
				else
				  	c.gameObject.active = false;
			}
		}
		
		if (current.Answers[id].Corect) {
			CartAnimations.PlayCheer();
            
            // Only non-constant questions add to Corrects and raise the wagon's speed multiplier;
            // constant ones still cheer and still add their points below.
            if (current.ID >= ConstAnswers.Length) {
                Corrects ++;
				GameObject.Find("Wagon").GetComponent<Move>().AdvanceSpeedMultiplier();
			}
		} else {
			CartAnimations.Audio.Fail.Play();
		}
		
		OnHide();
		
		GameObject.Find("Main Camera").GetComponent<Statistics>().AddPoints(current.Answers[id].Points);
		// Three answered questions mark the level successful, whether or not they were correct.
		if (Statistics.AnswerdQuestions >= 3)
			Statistics.IsSuccessful = true;
	}
	
	/// <summary>
	/// A3Rect is refreshed only while the third answer is visible. Otherwise it keeps its old
	/// value, which UpdateInput ignores because it checks the same flag.
	/// </summary>
	private void InitButtons() {
		A1Rect = AnswerTxt1.GetComponentInChildren<GUITexture>().GetScreenRect();
		A2Rect = AnswerTxt2.GetComponentInChildren<GUITexture>().GetScreenRect();
		if (AnswerTxt3.activeSelf)
			A3Rect = AnswerTxt3.GetComponentInChildren<GUITexture>().GetScreenRect();
		
		internetRect = internet.GetScreenRect();
	}
}
