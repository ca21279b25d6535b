/*
 * Drives a cart character's animation rig as one unit: every helper walks the first iAnimNum
 * entries of the static mAnimations array, so all those Animation components get the same clip
 * calls. Update reads left and right lean input from InputHud, plays the out, idle and in clips
 * for that side, and remembers a press of the other side until the current lean has ended. When
 * neither side is leaned it falls back to the clip named by idle. Holding a lean idle for
 * timeToDeath seconds without a jump sets NeedRespawn and plays a death clip until Respawn clears
 * it. Block stops lean input until Unblock, and the intro and finish screens take Fire1 before any
 * lean handling runs. The state is static, so other classes call Jump, Block or PlayCheer without
 * a reference.
 */
using UnityEngine;

public class CartAnimations : MonoBehaviour {
    public static Animation[] mAnimations;
    public Animation[] DebugmAnimations;
    public static CartAudio Audio;
    
    public int DebugiAnimNum;
    public static int iAnimNum;
    private static bool bBlock = false;
    
    public float timeToDeath;
    public float leanSpeed;
    private static float deathTimer;
    public static bool NeedRespawn = false;
    
    private static float fLastLR;
    private Move mMove;
    private static float timer;
    private static bool bLeft = false, bRight = false, bLeftDown = false, bRightDown = false;
    private float fReleaseLR;
    private float max = 0.965f;
    
    private static string idle = "idle_stop";

    // Use this for initialization
    void Start () {
		// Jump and cheer go on layer 1 and the death clips on layer 2, so the default CrossFade,
		// which stops only clips on the same layer, leaves the layer 0 lean clips running
		// underneath them.
		SetLayer("jump", 1);
		SetLayer("cheer", 1);
		SetLayer("right_death", 2);
		SetLayer("left_death", 2);
        
        mMove = GetComponent<Move>();
        SetIdleStop();
    }
	
	// Update is called once per frame
	void Update () {
        // Copies the static state into inspector-visible fields every frame.
        DebugmAnimations = mAnimations;
        DebugiAnimNum = iAnimNum;
        
        // During the intro, Fire1 blocks lean input and ends the intro, and the early return skips
        // all lean handling.
        if(mMove && mMove.IsIntro) {
            if(Input.GetButtonDown ("Fire1")) {
                Block();
                mMove.EndIntro();
            }
            return;
        }

        if(mMove && mMove.RaceFinished) {
            if(Input.GetButtonDown ("Fire1")) {
                Block();
                mMove.HideFinish = true;
            }
            return; 
        }

        // R is checked before the block and death checks, so a respawn works in any of those
        // states.
        if(Input.GetKeyDown(KeyCode.R)) {
            Respawn();
        }

        if(bBlock)
            return;

        if(NeedRespawn)
            return;
        
        if (IsPlaying("left_death") || IsPlaying("right_death"))
            return;

        // A side starts only if the other side is not leaned; a press while the other side is held
        // is recorded at 84 or 87 and acted on later.
        if(InputHud.GetLeftDown() && !bRight) {
            CrossfadeAnimation("left_out");
            SetIdleSlow();
            bLeft = true;
        }
        
        if(InputHud.GetRightDown() && !bLeft) {
            CrossfadeAnimation("right_out");
            SetIdleSlow();
            bRight = true;
        }
        
        if(InputHud.GetLeftDown() && bRight)
            bLeftDown = true;
        
        if(InputHud.GetRightDown() && bLeft)
            bRightDown = true;
        
        if(InputHud.GetLeftUp() && bLeft) {
            CrossfadeAnimation("left_in");
            bLeft = false;
            deathTimer = 0;
            SetIdleSlow();
        }
        
        if(InputHud.GetLeftUp())
            bLeftDown = false;
        
        if(InputHud.GetRightUp())
            bRightDown = false;
        
        if(InputHud.GetRightUp() && bRight) {
            CrossfadeAnimation("right_in");
            bRight = false;
            deathTimer = 0;
            SetIdleSlow();
        }
        
        // Once the out clip has finished, the lean idle loops. CrossfadeAnimation skips clips that
        // are already playing, so calling it every frame does not restart the fade.
        if(bLeft && !IsPlaying("left_out")) {
            CrossfadeAnimation("left_idle");
        }
        
        if(bRight && !IsPlaying("right_out")) {
            CrossfadeAnimation("right_idle");
        }
        
        // With no lean active and both in clips finished, a recorded press starts that side, right
        // first. Example: holding right, press left, then release right; right_in plays, then
        // left_out starts.
        if(!bLeft && !bRight)
        if(!IsPlaying("left_in") && !IsPlaying("right_in")) {
            if(bRightDown) {
                bRightDown = false;
                CrossfadeAnimation("right_out");
                bRight = true;
            } else if(bLeftDown) { 
                bLeftDown = false;
                CrossfadeAnimation("left_out");
                bLeft = true;
            } else {
				// Cheer runs on layer 1, so the idle crossfade is held back while it plays.
				if(!IsPlaying("cheer"))
              		CrossfadeAnimation(idle);
            }
		}
        
        // Time counts only while a lean idle loops and no jump plays. Any other clip resets it, so
        // only an unbroken lean reaches timeToDeath.
        if((IsPlaying ("left_idle") || IsPlaying ("right_idle")) && !IsPlaying ("jump")) {
            deathTimer += Time.deltaTime;
        } else {
            deathTimer = 0;
        }
        
        // bRight chooses the right death clip and anything else the left one. NeedRespawn makes
        // later frames return early until Respawn.
        if(deathTimer >= timeToDeath) {
            NeedRespawn = true;
            if(bRight) {
                CrossfadeAnimation("right_death");
            }
            else {
                CrossfadeAnimation("left_death");
            }

            deathTimer = 0;
            Audio.PlayOffTrack();
        }
	}
    
    /// <summary>
    /// A jump is ignored while blocked. It also resets deathTimer, so a jump during a lean starts a
    /// fresh countdown.
    /// </summary>
    public static void Jump () {
        if (bBlock)
            return;

        deathTimer = 0;
        CrossfadeAnimation("jump");
        Audio.PlaySide();
    }
    
    /// <summary>
    /// Clears the active lean flags and plays the current idle; recorded presses in bLeftDown and
    /// bRightDown are left as they are.
    /// </summary>
    public static void Block () {
        fLastLR = 0;
        deathTimer = 0;
        CrossfadeAnimation(idle);
        bLeft = false;
        bRight = false;
        bBlock = true;
    }
    
    public static void Unblock () {
        fLastLR = 0;
        bBlock = false;
        SetIdleSlow();
    }
    
    /// <summary>
    /// The three idle setters only choose which clip name the fallback, Block and Respawn will use;
    /// they play nothing.
    /// </summary>
    public static void SetIdleFast() {
        idle = "idle_fast";
    }
    
    public static void SetIdleSlow() {
        idle = "idle_slow";
    }
    
    public static void SetIdleStop() {
        idle = "idle_stop";
    }
    
    public static void PlayCheer () {
        CrossfadeAnimation("cheer");
        if(!Audio.Appllause.isPlaying)
            Audio.Appllause.Play();
    }

    private static void EnableAnimation(string name) {
        for(int i = 0; i < iAnimNum; i ++) {	
            mAnimations[i][name].enabled = true;
            mAnimations[i][name].weight = 1;
        }
    }
    
    private static void DisableAnimation(string name) {
        for(int i = 0; i < iAnimNum; i ++) {	
            mAnimations[i][name].enabled = false;
        }
    }
    
    private static void SetLayer(string name, int layer) {
        for(int i = 0; i < iAnimNum; i ++) {	
            mAnimations[i][name].layer = layer;
        }
    }
    
    /// <summary>
    /// Components already playing the clip are skipped, so repeated calls don't restart their
    /// crossfades.
    /// </summary>
    public static void CrossfadeAnimation(string name) {
        for(int i = 0; i < iAnimNum; i ++) {	
            if(!mAnimations[i].IsPlaying(name))
                mAnimations[i].CrossFade(name);
        }
    }
    
    public static void PlayAnimation(string name) {
        for(int i = 0; i < iAnimNum; i ++) {		
            mAnimations[i].Play(name);
        }
    }

    public static void StopAnimation(string name) {
        for(int i = 0; i < iAnimNum; i ++) {		
            mAnimations[i].Stop(name);
        }
    }

    public static void StopAllAnimations() {
        for(int i = 0; i < iAnimNum; i ++) {		
            mAnimations[i].Stop();
        }
    }
    
    /// <summary>
    /// True if any component in the rig plays the clip.
    /// </summary>
    public static bool IsPlaying(string name) {
        for(int i = 0; i < iAnimNum; i ++) {	
            if(mAnimations[i].IsPlaying(name))
                return true;
        }
        return false;
    }
    
    private static bool GetJumpButton() {
        return Input.GetButtonDown("Fire1");
    }

    /// <summary>
    /// Stops the death and lean idle clips, clears every lean flag, and then plays idle_stop at
    /// once with Play instead of a crossfade, because SetIdleStop runs first.
    /// </summary>
    public static void Respawn () {
		if(IsPlaying("left_death"))
			StopAnimation("left_death");
		if(IsPlaying("right_death"))
			StopAnimation("right_death");
		
		if(IsPlaying("left_idle"))
			StopAnimation("left_idle");
		if(IsPlaying("right_idle"))
			StopAnimation("right_idle");
		
        NeedRespawn = false;
        SetIdleStop();
        bLeft = false;
        bLeftDown = false;
        bRight = false;
        bRightDown = false;
        
        PlayAnimation(idle);
    }
    
    /// <summary>
    /// True while any of the three idle clips plays on any component.
    /// </summary>
    public static bool IsIdle () {
        if(IsPlaying("idle_stop") || IsPlaying("idle_slow") || IsPlaying("idle_fast"))
            return true;
        else return false;
    }
}
