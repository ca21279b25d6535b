/*
 * Shows a "+N" score popup and credits its points. OnCollect starts a 1.5 s sequence in Update:
 * for 0.5 s a cloned TextMesh rises above this object, growing and fading, then for a second it
 * glides toward the HUD score position. The points are added once when it arrives, and then it
 * hides and resets. NextMesh takes the next value from PowerupPoints, either when called directly
 * or when changeMesh is set. Start scales the clone to match the HUD text height.
 */
using UnityEngine;

public class Points : MonoBehaviour
{
	public int iPoints = 10;

	private float fRespawnTimer = 0.0f;

	private static AudioSource activeAudio = null;

	public Transform MainCamera;

	public Camera MCamera;

	public TextMesh textMesh;

	private TextMesh MyTextMesh;

	private Color TextMaterialColor;

	private bool IsCollected = false;

	private bool bPointsAdded = false;

	private float fCountDownTimer = 0.0f;

	public bool changeMesh;

	private Statistics statistics;

	public bool bIsPositive = true;

	public float fRespawnTime = 0.5f;

	private Vector3 vDefaultFontSize = Vector3.zero;

	public Vector3 GoalSCreenCoordinates = Vector3.zero;

	/// <summary>
	/// Starts at -1 so the first NextMesh reads PowerupPoints[0]; each call moves one entry on.
	/// </summary>
	private int CurrentPoints = -1;

	public int[] PowerupPoints = new int[3];

	private GUIStyle style;

	private Vector3 ownScreenSize = Vector3.zero;
	
	private Vector2 aimSize = Vector3.zero;

	private void Awake()
	{
		MyTextMesh = (TextMesh)Instantiate(textMesh, transform.position, transform.rotation);
		TextMaterialColor = MyTextMesh.renderer.material.GetColor("_Color");


		vDefaultFontSize = MyTextMesh.transform.localScale;

		statistics = GameObject.Find("Main Camera").GetComponent<Statistics>();
	}

	private void Start()
	{
		style = Hud.GetPointsStyle();

		NextMesh();

		TextMaterialColor.a = 0.0f;
		MyTextMesh.renderer.material.SetColor("_Color", TextMaterialColor);

		// The camera is briefly put at the origin facing +Z to place and measure the text at
		// screen centre, 22 units past the near plane. It is restored afterwards.
		Quaternion q = MainCamera.rotation;
		Vector3 p = MainCamera.position;

		MainCamera.position = Vector3.zero;
		MainCamera.LookAt(MainCamera.position + Vector3.forward);

		MyTextMesh.transform.rotation = MainCamera.rotation;
		MyTextMesh.transform.position = MainCamera.position + (MCamera.transform.forward * 6);
		MyTextMesh.transform.position = MCamera.ScreenToWorldPoint(new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, MCamera.nearClipPlane + 22));

		CalculateWorldScale();

		vDefaultFontSize = MyTextMesh.transform.localScale;

		MainCamera.rotation = q;
		MainCamera.position = p;
	}

	public void NextMesh()
	{
		CurrentPoints++;
		iPoints = PowerupPoints[CurrentPoints];
		MyTextMesh.text = iPoints.ToString();

		ownScreenSize = style.CalcSize(new GUIContent("+" + iPoints));

		if (bIsPositive)
		{
			MyTextMesh.text = "+" + MyTextMesh.text;
		}
	}

	private void Update()
	{
		if (changeMesh)
		{
			NextMesh();
			changeMesh = false;
		}

		if (IsCollected)
		{
			if (fCountDownTimer == 0.0f)
			{
				TextMaterialColor.a = 1.0f;
				MyTextMesh.renderer.material.SetColor("_Color", TextMaterialColor);
			}

			fCountDownTimer += Time.deltaTime;
			if (fCountDownTimer < 0.5f)
			{
				MyTextMesh.transform.parent = MainCamera;
				// Scale grows from half size to three quarters by 0.5 s, while alpha falls to 0.5.
				MyTextMesh.transform.localScale = vDefaultFontSize / 2.0f + ((vDefaultFontSize / 2.0f) * fCountDownTimer);

				MyTextMesh.transform.position = transform.position + (Vector3.up * fCountDownTimer * 2.0f);
				MyTextMesh.transform.rotation = MainCamera.transform.rotation;

				TextMaterialColor.a = 1.0f - Mathf.Clamp01(fCountDownTimer);
				MyTextMesh.renderer.material.SetColor("_Color", TextMaterialColor);
			}
			else if (fCountDownTimer < 1.5f)
			{
				Vector3 scoreScreenSize = style.CalcSize(new GUIContent(Statistics.GetScore().ToString()));

				// The target lies right of Hud.PointsTextPosition by half this popup's width plus
				// half the score's width, and lower by half the HUD text height.
				Vector3 vGoalCoords = MCamera.ScreenToWorldPoint(new Vector3(Screen.width * Hud.PointsTextPosition.x + ownScreenSize.x * 0.5f + scoreScreenSize.x * 0.5f, Screen.height * Hud.PointsTextPosition.y - aimSize.y * 0.5f, MCamera.nearClipPlane + 22));

				// Frame-rate independent easing: at 60 fps t is about 0.28 of the remaining
				// distance per frame.
				float t = 1.0f - Mathf.Exp(-20.0f * Time.deltaTime);

				if ((vGoalCoords - MyTextMesh.transform.position).magnitude < 0.1f)
				{
					MyTextMesh.transform.position = vGoalCoords;

					// bPointsAdded makes the credit happen once per collection.
					if (!bPointsAdded)
					{
						statistics.AddPoints(iPoints);
						bPointsAdded = true;
					}
				}
				else
				{
					MyTextMesh.transform.position = Vector3.Lerp(MyTextMesh.transform.position, vGoalCoords, t);
				}

				if (MyTextMesh.transform.localScale.x > vDefaultFontSize.x)
					MyTextMesh.transform.localScale -= (vDefaultFontSize / 2.0f) * fCountDownTimer;
				else
					MyTextMesh.transform.localScale = vDefaultFontSize;

				MyTextMesh.transform.rotation = MainCamera.transform.rotation;

				// Alpha ramps back up and is full from the 1 s mark.
				TextMaterialColor.a = Mathf.Clamp01(fCountDownTimer);
				MyTextMesh.renderer.material.SetColor("_Color", TextMaterialColor);
			}
			else
			{
				MyTextMesh.transform.parent = null;
				TextMaterialColor.a = 0.0f;
				MyTextMesh.renderer.material.SetColor("_Color", TextMaterialColor);

				IsCollected = false;
				bPointsAdded = false;
				fCountDownTimer = 0.0f;
			}
		}
	}

	/// <summary>
	/// Compares the HUD text height h with the clone's on-screen height h2 and rescales by h/h2
	/// when they differ by more than 2 px; for example, h 40 and h2 20 double the scale.
	/// </summary>
	private void CalculateWorldScale()
	{
		aimSize = Hud.GetPointsSize();
		float h = Mathf.RoundToInt(aimSize.y);

		Vector3 point1 = MainCamera.camera.WorldToScreenPoint(MyTextMesh.renderer.bounds.min);
		Vector3 point2 = MainCamera.camera.WorldToScreenPoint(MyTextMesh.renderer.bounds.max);

		float h2 = Mathf.RoundToInt(point2.y - point1.y);

		float worldH2 = MyTextMesh.renderer.bounds.max.y - MyTextMesh.renderer.bounds.min.y;

		float scaleMod = (h * worldH2) / h2;

		if (Mathf.Abs(h - h2) > 2)
		{
			MyTextMesh.transform.localScale *= scaleMod / worldH2;
		}
	}

	public void OnCollect()
	{
		IsCollected = true;
	}
}
