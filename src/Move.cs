/*
 * Moves a cart along a spline and steps it through intro, countdown, racing, respawn and finish.
 * Update runs race logic (finish checks, speed ramp, respawn) and the one-second resume delay
 * after a pause. LateUpdate ends the intro and drives the countdown text, starting the race when
 * the last entry appears. Speed is eased from fSpeed0 toward MaxSpeed by UpdateSpeed, and every
 * ChangeSpeed call restarts that ramp from the spline's current speed. State is shared with
 * MoveBySpline (IsRacing, camera mode) and with the static CartAnimations animation set.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Логика самого трайсикла.
/// </summary>
public class Move : MonoBehaviour
{
	/// <summary>
	/// Максимальная скорость.
	/// </summary>
	public float MaxSpeed = 10;
	/// <summary>
	/// Коэффициент ускорения.
	/// </summary>
	public float Acceleration = 2;
	/// <summary>
	/// Количество кругов, после которых гонка заканчивается.
	/// </summary>
	public int MaxLaps = 3;
	/// <summary>
	/// Fetched in Awake; the speed ramp reaches the cart only through its UpdateSpeed and
	/// ObjectSpeed.
	/// </summary>
	private MoveBySpline mMoveBySpline;
	/// <summary>
	/// Предыдущая максимальная скорость.
	/// </summary>
	public float prevMaxSpeed;
	/// <summary>
	/// Скорость вращения колес.
	/// </summary>
	public float RotationSpeed = 8f;

	/// <summary>
	/// Завершена ли гонка.
	/// </summary>
	public bool RaceFinished = false;

	/// <summary>
	/// Происходит ли фейд на месте персонажа или при переходе с одного экрана на другой.
	/// </summary>
	public bool bFadeIn = true;

	/// <summary>
	/// Таймер для ускорения.
	/// </summary>
	private float fAccelerationTimer = 0.0f;
	/// <summary>
	/// Начальная скорость.
	/// </summary>
	private float fSpeed0 = 0.0f;

	/// <summary>
	/// Трансформ основной камеры.
	/// </summary>
	public Transform ObjectCamera = null;

	/// <summary>
	/// Трансформ камеры для интро.
	/// </summary>
	public Transform ObjectTravelCamera = null;

	/// <summary>
	/// Начальная позиция камеры в локальной системе координат машинки.
	/// </summary>
	public Vector3 vCameraStartPosition;

	/// <summary>
	/// Общий таймер.
	/// </summary>
	private float fTimer = 0.0f;

	/// <summary>
	/// Анимация остановки.
	/// </summary>
	private Animation mAnimation;

	/// <summary>
	/// Флаг, указывающий, падает ли машинка.
	/// </summary>
	private bool bFalling = false;
	/// <summary>
	/// Время старта координаты.
	/// </summary>
	private float timeA;

	public int fps = 10;

	public int lastFPS = 2;
	public float fCountDownTimer = 0.0f;

	public GUIStyle textStyle;

	public Transform theText;

	public TextMesh textMesh;

	/// <summary>
	/// Index into CountdownStrings. Length-1 is the step that starts racing, and Length means the
	/// countdown has been cleared and nothing is shown.
	/// </summary>
	private int CountdownIndex = 0;

	public bool IsRacing = false;

	public bool IsPaused = false;

	public bool IsPreparing = false;

	public bool IsCounting = false;

	private float fPrepareTimer = 0.0f;

	/// <summary>
	/// LateUpdate shows one entry per second, starting at index 0.
	/// </summary>
	private string[] CountdownStrings = new string [] { string.Empty, "3", "2", "1", "Go!!!" };

	public MeshRenderer render;

	private Color TextMaterialColor;

	private Vector3 vDefaultFontSize = Vector3.zero;

	public bool IsIntro = true;

	public GUIStyle TapScreenStyle = new GUIStyle();

	public float TapScreenTimer = 0.0f;

	public string IntroTapText = "TAP THE SCREEN TO SKIP INTRO";

	public string TapText = "TAP THE SCREEN TO CONTINUE";

	public GUIStyle FinishRaceScreenStyle = new GUIStyle();

	public string FinishRaceText;

	public string FinishRaceTextPositive = "NEXT LEVEL UNLOCKED!!!";

	public string FinishRaceTextCongrats = "CONGRATULATIONS!!!";

	public string FinishRaceTextNegative = "YOU FAILED!!!";

	public bool DebugIsSuccessful = false;

	private Vector2 IntroTapTextSize = Vector2.zero;

	private Vector2 TapTextSize = Vector2.zero;

	private Vector2 FinishRaceTextSize = Vector2.zero;

	private TextMesh PrepareCounterMesh;
	private Color PrepareCounterColor;

	public float FadeInTime = 5f;
	public float FadeOutTime = 5f;

	public Texture blackTexture;
	private bool bFadeOut = false;
	/// <summary>
	/// Starts at 1 so the intro overlay begins opaque. Update clamps it to 0..1.
	/// </summary>
	private float alphaFadeValue = 1.0f;

	public GameObject[] Characters;

	public int CharacterID;

	public Animation[] temporaryAnimations;

	public GameObject wagonik;

	private bool QuestionShow = false;
	public bool HideFinish = false;

	/// <summary>
	/// -1 until the lap on which Statistics.IsSuccessful was first seen is recorded; the race then
	/// ends when that lap is passed.
	/// </summary>
	private int lastLap = -1;

	private void Awake()
	{
		ResetSpeedMultiplier();

		mMoveBySpline = GetComponent<MoveBySpline>();

		// Captured so the countdown can change only the alpha of the text material.
		TextMaterialColor = render.material.GetColor("_Color");

		Statistics.Load();

		// Only one of the two cameras renders, depending on whether the intro plays.
		if (IsIntro)
		{
			ObjectCamera.camera.enabled = false;
			ObjectTravelCamera.camera.enabled = true;
		}
		else
		{
			ObjectCamera.camera.enabled = true;
			ObjectTravelCamera.camera.enabled = false;
		}

		// Label sizes are measured once for centring in OnGUI; CalculateFinishTextSize remeasures
		// the finish text after it is chosen.
		GUIContent Content = new GUIContent(IntroTapText);
		IntroTapTextSize = TapScreenStyle.CalcSize(Content);

		Content = new GUIContent(TapText);
		TapTextSize = TapScreenStyle.CalcSize(Content);

		Content = new GUIContent(FinishRaceText);
		FinishRaceTextSize = FinishRaceScreenStyle.CalcSize(Content);

		PrepareCounterMesh = (TextMesh)Instantiate(textMesh, Vector3.zero, textMesh.transform.rotation);

		PrepareCounterMesh.renderer.enabled = false;

		PrepareCounterColor = TextMaterialColor;

		// Statistics.CharacterID is treated as 1-based; for example, a stored 1 selects
		// Characters[0], and only 1..Characters.Length are accepted.
		CharacterID = Statistics.CharacterID - 1;
		if (Statistics.CharacterID - 1< Characters.Length && Statistics.CharacterID - 1 > -1 )
		{
			SetGameCharacter(Statistics.CharacterID - 1);
		}
		else
		{
			if (Characters.Length > 0)
			{
				// An out-of-range stored ID falls back to index 4, or to the last entry when
				// Characters holds fewer than five.
				SetGameCharacter(Mathf.Min(4, Characters.Length - 1));
			}
			else
			{
				// With no character prefabs, the cart's own child animations form the animation
				// set.
				CartAnimations.mAnimations = GetComponentsInChildren<Animation>();
				CartAnimations.iAnimNum = CartAnimations.mAnimations.Length;
			}
		}

		CartAnimations.Audio = GetComponent<CartAudio>();
		// Animations stay blocked until the countdown reaches its last entry, where LateUpdate
		// unblocks them.
		CartAnimations.Block();
	}

	/// <summary>
	/// Swaps the scene placeholder for an instance of Characters[n] at the same pose, keeps the old
	/// name so later Find calls still resolve it, and parents it to the cart. The character's
	/// animations and those under "wagonik" are merged into CartAnimations. For n below 2 the first
	/// wagonik animation's "idle_fast" clip is replaced by a copy of "idle_slow", so fast idle
	/// plays the slow clip.
	/// </summary>
	private void SetGameCharacter(int n)
	{
		GameObject goGameCharacter = GameObject.Find("crazy_profesor_roller_anim");

		// Set on the prefab before Instantiate so the new copy carries the setting.
		Characters[n].animation.cullingType = AnimationCullingType.AlwaysAnimate;

		GameObject gameCharacter = (GameObject)Instantiate(Characters[n], goGameCharacter.transform.position, goGameCharacter.transform.rotation);
		gameCharacter.name = goGameCharacter.name;
		gameCharacter.transform.parent = transform;

		Destroy(goGameCharacter);

		temporaryAnimations = gameCharacter.GetComponentsInChildren<Animation>();

		List<Animation> result = new List<Animation>();
		result.AddRange(temporaryAnimations);

		wagonik = GameObject.Find ("wagonik");

		temporaryAnimations = GameObject.Find ("wagonik").GetComponentsInChildren<Animation>();
		if (temporaryAnimations.Length > 0)
		{
			if (n < 2)
			{
				temporaryAnimations[0].RemoveClip("idle_fast");
				temporaryAnimations[0].AddClip(temporaryAnimations[0].GetClip("idle_slow"), "idle_fast");
			}
		}

		result.AddRange(temporaryAnimations);
		CartAnimations.mAnimations = result.ToArray();
		CartAnimations.iAnimNum = CartAnimations.mAnimations.Length;
	}

	private void Start()
	{
		// The ramp's starting speed is whatever the spline starts at.
		fSpeed0 = mMoveBySpline.ObjectSpeed;
		// MultiplyVector applies only rotation and scale, giving the cart-to-camera offset in the
		// cart's local axes; it is then shared through MoveBySpline.CameraOffset.
		vCameraStartPosition = transform.worldToLocalMatrix.MultiplyVector(transform.position - ObjectCamera.position);
		mAnimation = gameObject.GetComponentInChildren<Animation>();

		prevMaxSpeed = MaxSpeed;

		MoveBySpline.CameraOffset = vCameraStartPosition;

		timeA = Time.timeSinceLevelLoad;

		fCountDownTimer = 0.0f;

		// Base scale for the countdown text, which each step grows from 1x to 2x.
		vDefaultFontSize = theText.localScale;

		// This listener is switched off until the countdown ends, when LateUpdate swaps it back on
		// and turns off the InGameCamera one.
		GameObject.Find("Main Camera").GetComponent<AudioListener>().enabled = false;

		ObjectCamera.audio.volume = Statistics.VolumeLevel;

		Statistics.IsSuccessful = false;
	}

	/// <summary>
	/// FinishRace runs every frame while the cart slows, so the isPlaying checks keep the win or
	/// fail sound from restarting.
	/// </summary>
	private void CalculateFinishTextSize()
	{
		if (Statistics.IsSuccessful)
		{
			FinishRaceText = FinishRaceTextPositive;
			if (CartAnimations.Audio.LevelWon.isPlaying == false)
				CartAnimations.Audio.LevelWon.Play();
		}
		else
		{
			FinishRaceText = FinishRaceTextNegative;
			if (CartAnimations.Audio.LevelFail.isPlaying == false)
				CartAnimations.Audio.LevelFail.Play();
		}

		GUIContent Content = new GUIContent(FinishRaceText);
		FinishRaceTextSize = FinishRaceScreenStyle.CalcSize(Content);
	}

	private void Update()
	{
		float dt = Time.deltaTime;
		if (IsRacing)
		{
			// Example: success noticed on lap 2 stores lastLap = 2, and the race finishes when
			// CurrentLap reaches 3. Otherwise it ends once CurrentLap exceeds MaxLaps, e.g. lap 4
			// with MaxLaps 3.
			if (Statistics.IsSuccessful && lastLap == -1)
			{
				print("LAST LAP!!!");
				lastLap = mMoveBySpline.CurrentLap;
			}

			if (mMoveBySpline.CurrentLap > MaxLaps || (mMoveBySpline.CurrentLap > lastLap && Statistics.IsSuccessful))
			{
				// FinishRace is called each frame until the cart is slow enough for it to set
				// RaceFinished.
				if (RaceFinished == false)
				{
					FinishRace();
				}
			}

			// Timers advance before the speed step so the Lerp uses this frame's ramp time.
			UpdateTimers(dt);
			UpdateSpeed(dt);
			UpdateSteering(dt);
			UpdateRespawn();
		}

		// QuestionShow lets this run once per finish, so a level is unlocked at most once.
		// FinishRace clears the flag again.
		if (RaceFinished && HideFinish && !QuestionShow)
		{
			ShowQuestion.ShowConstQuestion();
			if ( Statistics.IsSuccessful )
				Statistics.iLevelsUnlocked++;
			QuestionShow = true;
		}

		// Set by Run when play resumes after the countdown had already finished; racing restarts
		// after one second with no new countdown.
		if (IsPreparing)
		{
			fPrepareTimer += Time.deltaTime;
			if (fPrepareTimer > 1.0f)
			{
				IsRacing = true;

				mMoveBySpline.IsRacing = true;

				fPrepareTimer = 0.0f;
				IsPreparing = false;

				mMoveBySpline.cameraType = MoveBySpline.CameraType.Breaking;

				CleanCountDown();
				// Overrides CleanCountDown's index so LateUpdate replays the last countdown entry
				// for one second, rerunning its race-start block each frame.
				CountdownIndex = CountdownStrings.Length - 1;
			}
		}

		// Clamp the overlay alpha to 0..1 and update the fade flags at the ends.
		if (alphaFadeValue > 1)
		{
			alphaFadeValue = 1;
			bFadeOut = false;
			bFadeIn = true;
		}

		if (alphaFadeValue < 0)
		{
			alphaFadeValue = 0;
			bFadeIn = false;
		}

		// Copies of the current CartAnimations state, refreshed every frame.
		IsIdle = CartAnimations.IsIdle();
		left_death = CartAnimations.IsPlaying("left_death");
		right_death = CartAnimations.IsPlaying("right_death");
		left_idle = CartAnimations.IsPlaying("left_idle");
		right_idle = CartAnimations.IsPlaying("right_idle");
		idle_stop = CartAnimations.IsPlaying("idle_stop");
		idle_slow = CartAnimations.IsPlaying("idle_slow");
		idle_fast = CartAnimations.IsPlaying("idle_fast");
	}

	public bool IsIdle;

	public bool left_death;
	public bool right_death;
	public bool left_idle;
	public bool right_idle;
	public bool idle_stop;
	public bool idle_slow;
	public bool idle_fast;

	/// <summary>
	/// Switches to the gameplay camera, stops the travel-camera animation and brings up the HUD.
	/// </summary>
	public void EndIntro()
	{
		IsIntro = false;

		ObjectCamera.camera.enabled = true;
		ObjectTravelCamera.camera.enabled = false;
		ObjectTravelCamera.animation.Stop();

		Hud.ShowSteeringButtons();
		Hud.ShowHud();

		CartAnimations.SetIdleStop();

		ShowQuestion.ShowConstQuestion();
	}

	/// <summary>
	/// Sets the target speed to 0 with Acceleration 4, so the ramp reaches zero after 0.25 s of
	/// timer (4 × 0.25 = 1). The race counts as finished only once the spline speed falls below 1.
	/// </summary>
	public void FinishRace()
	{
		Hud.HideSteeringButtons();
		Hud.HideHud();

		HideFinish = false;
		QuestionShow = false;

		mMoveBySpline.SetFinishCamera();
		CalculateFinishTextSize();

		ChangeSpeed(0);
		Acceleration = 4;

		if (mMoveBySpline.ObjectSpeed < 1)
		{
			RaceFinished = true;
			CartAnimations.SetIdleStop();
			CartAnimations.Audio.PlayNone();

			IsRacing = false;
			mMoveBySpline.IsRacing = false;
			MaxSpeed = 0;

			CartAnimations.Block();
		}
	}

	/// <summary>
	/// Returning while paused freezes the countdown and the values handed to MoveBySpline.
	/// </summary>
	private void LateUpdate()
	{
		if (IsPaused)
		{
			return;
		}

		if (IsIntro)
		{
			// The intro ends as soon as the travel camera's "InGameCamera" clip is no longer
			// playing.
			if (!ObjectTravelCamera.animation.IsPlaying("InGameCamera"))
			{
				EndIntro();
			}

			CartAnimations.StopAllAnimations();
		}
		else if (!IsRacing || CountdownIndex < CountdownStrings.Length)
		{
			// When UpdateCountDown reports no entry left, the text is hidden.
			if (!UpdateCountDown())
			{
				TextMaterialColor.a = 0.0f;
				render.material.SetColor("_Color", TextMaterialColor);
			}

			// The start sound begins with entry 1, the first numeral.
			if (CountdownIndex == 1 && CartAnimations.Audio.StartRace.isPlaying == false)
				CartAnimations.Audio.StartRace.Play();

			// Reaching the last entry starts the race. The block runs every frame that entry is
			// shown.
			if (CountdownIndex == CountdownStrings.Length - 1)
			{
				IsRacing = true;

				mMoveBySpline.IsRacing = IsRacing;

				GameObject.Find("Main Camera").GetComponent<AudioListener>().enabled = true;
				GameObject.Find("InGameCamera").GetComponent<AudioListener>().enabled = false;

				CartAnimations.SetIdleSlow();
				CartAnimations.Unblock();

				CartAnimations.Audio.PlaySlow();
			}
			else if (CountdownIndex < CountdownStrings.Length - 1)
			{
				CartAnimations.Block();
			}
		}

		// Passed every unpaused frame so the spline's camera follows death and fade state.
		mMoveBySpline.bDeathCamera = CartAnimations.NeedRespawn;
		mMoveBySpline.IsFadingIn = bFadeIn;
	}

	/// <summary>
	/// A pause before the race starts sends the countdown back to entry 0. During a race it clears
	/// the countdown so that Run can resume through IsPreparing.
	/// </summary>
	public void Pause()
	{
		IsPaused = true;
		if (!IsRacing)
		{
			ResetCountDown();
		}
		else
		{
			CleanCountDown();
		}

		mMoveBySpline.SetFinishCamera();

		IsRacing = false;
		mMoveBySpline.IsRacing = false;

		fPrepareTimer = 0.0f;
		IsPreparing = false;

		CartAnimations.SetIdleStop();
		CartAnimations.Block();
		CartAnimations.Audio.PlayNone();
		CartAnimations.Audio.Pause.Play();
	}

	/// <summary>
	/// An index at or past the last entry means the countdown had ended, so resume through the
	/// one-second IsPreparing delay. Otherwise LateUpdate restarts the countdown from the reset
	/// index because IsRacing is false.
	/// </summary>
	public void Run()
	{
		mMoveBySpline.SetRaceCamera();

		if (CountdownIndex >= CountdownStrings.Length - 1)
		{
			IsPreparing = true;
		}

		IsPaused = false;
		CartAnimations.SetIdleSlow();
		CartAnimations.Unblock();
		CartAnimations.Audio.Pause.Play();
	}

	/// <summary>
	/// backDir is taken before the text moves. After the LookAt, the text's forward axis points
	/// from the camera toward where the text used to be.
	/// </summary>
	private void CleanCountDown()
	{
		CountdownIndex = CountdownStrings.Length;
		fCountDownTimer = 0.0f;

		Vector3 backDir = ObjectCamera.transform.position - theText.transform.position;
		theText.transform.position = ObjectCamera.position + (ObjectCamera.forward * 8);

		theText.transform.LookAt(theText.transform.position - backDir);

		TextMaterialColor.a = 0.0f;
		render.material.SetColor("_Color", TextMaterialColor);
	}

	/// <summary>
	/// Stops the start sound and rewinds to entry 0 with the text hidden.
	/// </summary>
	private void ResetCountDown()
	{
		if (CartAnimations.Audio.StartRace.isPlaying)
			CartAnimations.Audio.StartRace.Stop();
		
		CountdownIndex = 0;
		fCountDownTimer = 0.0f;

		TextMaterialColor.a = 0.0f;
		render.material.SetColor("_Color", TextMaterialColor);
	}

	/// <summary>
	/// Обновление обратного отсчета.
	/// </summary>
	private bool UpdateCountDown()
	{
		CartAnimations.SetIdleStop();
		fCountDownTimer += Time.deltaTime;
		if (fCountDownTimer >= 1.0f)
		{
			CountdownIndex++;
			fCountDownTimer = 0.0f;
		}

		if (CountdownIndex < CountdownStrings.Length)
		{
			textMesh.text = CountdownStrings[CountdownIndex];

			theText.transform.localScale = vDefaultFontSize + (vDefaultFontSize * fCountDownTimer);
			Vector3 backDir = ObjectCamera.transform.position - theText.transform.position;
			theText.transform.position = ObjectCamera.position + (ObjectCamera.forward * 8);

			theText.transform.LookAt(theText.transform.position - backDir);

			TextMaterialColor.a = 1.0f - Mathf.Clamp01(fCountDownTimer);
			render.material.SetColor("_Color", TextMaterialColor);
			return true;
		}
		else
		{
			return false;
		}
	}

	/// <summary>
	/// Рисует гуи.
	/// </summary>
	private void OnGUI()
	{
		if (IsIntro)
		{
			TapScreenTimer += Time.deltaTime;

			TapScreenStyle.normal.textColor = new Color(TapScreenStyle.font.material.color.r, TapScreenStyle.font.material.color.g, TapScreenStyle.font.material.color.b, Mathf.RoundToInt(TapScreenTimer) % 2);
			GUI.Label(new Rect(Screen.width / 2f - IntroTapTextSize.x / 2, 5 , IntroTapTextSize.x, IntroTapTextSize.y), IntroTapText, TapScreenStyle);
		}

		if (RaceFinished)
		{
			if (!HideFinish)
			{
				TapScreenTimer += Time.deltaTime;

				FinishRaceScreenStyle.normal.textColor = new Color(FinishRaceScreenStyle.font.material.color.r, FinishRaceScreenStyle.font.material.color.g, FinishRaceScreenStyle.font.material.color.b, Mathf.RoundToInt(TapScreenTimer) % 2);
				TapScreenStyle.normal.textColor = new Color(TapScreenStyle.font.material.color.r, TapScreenStyle.font.material.color.g, TapScreenStyle.font.material.color.b, Mathf.RoundToInt(TapScreenTimer) % 2);
				GUI.Label(new Rect(Screen.width / 2f - TapTextSize.x / 2, 5, TapTextSize.x, TapTextSize.y), TapText, TapScreenStyle);
				// The finish text sits at mid-height, with 200 extra pixels of label height.
				GUI.Label(new Rect(Screen.width / 2f - FinishRaceTextSize.x / 2, Screen.height / 2f, FinishRaceTextSize.x, FinishRaceTextSize.y + 200), FinishRaceText, FinishRaceScreenStyle);
			}
		}

		if (IsIntro)
		{
			// The black overlay fades during the intro at a rate set by FadeInTime.
			alphaFadeValue -= Mathf.Clamp01(Time.deltaTime / FadeInTime);
			GUI.color = new Color(0, 0, 0, Mathf.Clamp01(alphaFadeValue));
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), blackTexture);
		}
	}

	/// <summary>
	/// Обновление рулежки.
	/// </summary>
	/// <param name="dt">Time.deltaTime</param>
	private void UpdateSteering(float dt)
	{
		if (bLoop)
			return;

		if (bFadeIn)
		{
			if (IsSpeedUpdated)
			{
				ChangeSpeed(prevMaxSpeed);
				IsSpeedUpdated = false;
			}
		}
		else if (bFadeOut)
		{
			if (!IsSpeedUpdated)
			{
				prevMaxSpeed = MaxSpeed;
				IsSpeedUpdated = true;
				this.mMoveBySpline.ObjectSpeed = 0;
				ChangeSpeed(0);
			}
		}
	}

	/// <summary>
	/// Обновление респавна.
	/// </summary>
	private void UpdateRespawn()
	{
		if (CartAnimations.NeedRespawn && Fade.IsFadeOut == false && bRespawn == false)
		{
			prevMaxSpeed = MaxSpeed;
			ChangeSpeed(0);
			Fade.StartFadeOut(3.0f);
			bRespawn = true;
			CartAnimations.Block();

			GameObject.Find("DeathPoints").GetComponent<Points>().OnCollect();
		}

		if (CartAnimations.NeedRespawn && Fade.IsFadeOut == false && bRespawn)
		{
			CartAnimations.Respawn();
		}

		if (CartAnimations.NeedRespawn == false && Fade.IsFadeIn == false && bRespawn)
		{
			bRespawn = false;
			CartAnimations.Unblock();
			CartAnimations.SetIdleSlow();
			ChangeSpeed(prevMaxSpeed);
			CleanCountDown();
			CountdownIndex = CountdownStrings.Length - 1;
		}
	}

	/// <summary>
	/// True from the start of the death fade until the cart is restored; speed triggers are ignored
	/// meanwhile.
	/// </summary>
	private bool bRespawn = false;

	private bool IsSpeedUpdated = false;

	public float BorderTimer;

	public float a;

	/// <summary>
	/// Обновление позиции с учетом ускорения.
	/// </summary>
	/// <param name="dt">Time.deltaTime</param>
	private void UpdateSpeed(float dt)
	{
		mMoveBySpline.UpdateSpeed(Mathf.Lerp(fSpeed0, MaxSpeed, Acceleration * fAccelerationTimer));
	}

	/// <summary>
	/// Обновление таймеров.
	/// </summary>
	private void UpdateTimers(float dt)
	{
		if (!bFalling)
		{
			fAccelerationTimer += dt;
			fTimer += dt;
		}
	}

	/// <summary>
	/// Изменение скорости.
	/// </summary>
	/// <param name="fNewSpeed">Новая скорость.</param>
	public void ChangeSpeed(float fNewSpeed)
	{
		fSpeed0 = mMoveBySpline.ObjectSpeed;
		MaxSpeed = fNewSpeed;

		fAccelerationTimer = 0;
	}

	/// <summary>
	/// Обработка ввода.
	/// </summary>
	/// <returns>Отношение скорости к максимальной скорости. От -1 до 1.</returns>
	private static float GetHorizontalAxis()
	{
		float hor = Input.GetAxis("Horizontal");
		if (Input.acceleration.y != 0.0f)
		{
			hor = -Input.acceleration.y;
		}

		return hor;
	}

	/// <summary>
	/// Scales every trigger speed. ResetSpeedMultiplier sets 0.9 and each advance adds 0.1, so
	/// after two advances a trigger Speed of 10 becomes about 11.
	/// </summary>
	public float SpeedMultiplier = 1f;

	public void AdvanceSpeedMultiplier()
	{
		SpeedMultiplier += 0.1f;
	}

	public void ResetSpeedMultiplier()
	{
		SpeedMultiplier = 0.9f;
	}

	private bool bLoop = false;

	/// <summary>
	/// Вызывается как только начинается коллизия.
	/// </summary>
	/// <param name="other">Коллайдер, с которым начинается коллизия.</param>
	private void OnTriggerEnter(Collider other)
	{
		if (other.tag == "ChangeSpeed")
		{
			if (bRespawn == true)
				return;

			float fSpeed = other.GetComponent<ChangeSpeed>().Speed * SpeedMultiplier;

			if (CartAnimations.IsIdle())
			{
				if (fSpeed > MaxSpeed)
				{
					// ускоряет
					CartAnimations.SetIdleFast();
				}
				else if (fSpeed < MaxSpeed)
				{
					// замедляет
					CartAnimations.SetIdleSlow();
				}
			}
			else
			{
				CartAnimations.SetIdleSlow();
			}

			ChangeSpeed(fSpeed);
		}
		else if (other.tag == "BeginLoop")
		{
			CartAnimations.Block();
		}
		else if (other.tag == "EndLoop")
		{
			CartAnimations.Unblock();
		}
	}

	/// <summary>
	/// Вызывается во время коллизии.
	/// </summary>
	/// <param name="other">Коллайдер. с которым идет коллизия.</param>
	private void OnTriggerStay(Collider other)
	{
		if (other.tag == "BeginLoop")
		{
			CartAnimations.Block();
		}
		else if (other.tag == "EndLoop")
		{
			CartAnimations.Unblock();
		}
	}
}
