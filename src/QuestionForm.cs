using UnityEngine;

public class QuestionForm : MonoBehaviour {
	static bool bShowQuestion = false;
	// Use this for initialization
	void Start () {
	}

	
	// Update is called once per frame
	void Update () {
	}
	
	/// <summary>
	/// Pauses the game by setting timeScale to 0 until an answer is accepted.
	/// </summary>
	public static void Show()
	{
		bShowQuestion = true;
		Time.timeScale = 0;
		
	}
	
	/// <summary>
	/// An id of -1 leaves the game paused and the question showing.
	/// </summary>
	void CheckAnswer(int id)
	{
		if(id == -1)
		{
			return; // No anwer given
		}
		bShowQuestion = false;
		Statistics.AnswerdQuestions++;
		Statistics.Save();
		Time.timeScale = 1;
		
		// Needs an object named "Wagon" carrying Move in the scene.
		GameObject.Find("Wagon").GetComponent<Move>().AdvanceSpeedMultiplier();
		
		CartAnimations.PlayCheer();
	}
}
