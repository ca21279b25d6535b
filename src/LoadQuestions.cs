using System.Collections;
using UnityEngine;

public class LoadQuestions : MonoBehaviour {
	public static Hashtable Questions = new Hashtable ();
	public static int MaxID = 0;
	static string[] FilePath = new string[] {"ProfileQuestion", "Questions", "QuestionsB", "QuestionsC"};
	
	static bool Loaded = false;
	static bool ProfileLoaded = false;
	static int lastId = -1;
	static int lastAnsId = -1;
    
    public static void LoadProfileQuestion() {
		if (ProfileLoaded)
			return;
		ProfileLoaded = true;
		TextAsset txtAsset = (TextAsset)Resources.Load (FilePath[0], typeof(TextAsset));
		string text = txtAsset.text;
		// Records are separated by '$'; the empty pieces between repeated '$' are skipped by
		// ReadLine.
		string[] texts = text.Split('$');
		
		Debug.Log("Loaded Questions: " + FilePath[0]);
		foreach(string line in texts)	{
			ReadLine(line);
		}
		
		// With a positive answer set the main file is appended; otherwise MaxID stops at the last
		// profile question id.
		if(Statistics.AnswerSet > 0)
			Load();
		else
			MaxID = lastId;
	}

	public static void Load() {
		if (Loaded)
			return;
		Loaded = true;
		
		if (FilePath.Length == 0)
			return;
		Debug.Log("Load");
		
		// Answer set 0 or 1 reads Questions, 2 QuestionsB and 3 QuestionsC.
		TextAsset txtAsset = (TextAsset)Resources.Load (FilePath[Mathf.Max(1, Statistics.AnswerSet)], typeof(TextAsset));
		string text = txtAsset.text;
		Debug.Log("Loaded Questions: " + Statistics.AnswerSet);
		
		string[] texts = text.Split('$');
		foreach(string line in texts)	{
			ReadLine(line);
		}
	
		MaxID = lastId;
	}
	
	/// <summary>
	/// Each record is id, question, answer, correct flag (1 means correct), points and an optional
	/// URL, tab separated. Consecutive records with the same id add answers 0, 1, 2 to one
	/// question.
	/// </summary>
	static void ReadLine(string line) {
		if (line == null) {
			Debug.LogError("co?!");
		}
		if (line.Length == 0)
			return;
		
		
		string[] parts = line.Split('\t');
		int id = int.Parse(parts[0]);
		string question = parts[1];
		string answer = parts[2];
		bool corect = int.Parse (parts[3]) == 1;
		int points = int.Parse(parts[4]);
		string url;
		
		if (parts.Length > 5)
			url = parts[5];
		else
			url = string.Empty;
		
		Question q;
		
		// Answers of one question must be adjacent; a repeated id after another id builds a new
		// Question that replaces the stored one, as when the main file follows the profile file.
		if(lastId != id) {
			q = new Question();
			lastAnsId = 0;
			q.ID = id;
			q.QuestionText = question;
		}
		else { 
			q = (Question)Questions[id];
			lastAnsId ++;
		}
		
		if(url.Length != 0)
			q.Url = url;
	
		// A fourth answer for one id would index past the three-slot array.
		q.Answers[lastAnsId] = new Answer();
		q.Answers [lastAnsId].AnswerText = answer;
	
		q.Answers[lastAnsId].Corect = corect;
		q.Answers[lastAnsId].Points = points;
		
		// The question is stored only with its first answer; later answers mutate the same stored
		// object.
		if(lastAnsId == 0)
			Questions[id] = q;
		
		lastId = id;
	}
}

public class Question {
	public int ID;
	public string QuestionText = string.Empty;
	public bool Answered;
	
	public Answer[] Answers = new Answer[3];
	public string Url = string.Empty;
}

public class Answer {
	public int ID;
	public string AnswerText = string.Empty;
	public bool Corect;
	public int Points;
}
