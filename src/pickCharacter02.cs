/*
 * Selects character 2. It clears old puff clones, spawns three fresh ones from the puff object
 * above and in front of the /Characters anchor, moves character_02 onto the anchor and the other
 * four to (-100,-100,0), and then records czarna with ID 2 in Statistics. The five static
 * mIsShowing flags mark the current choice one-hot, so touching the button that is already chosen
 * does nothing.
 */
using UnityEngine;

/* Main class named pickCharacter02 which is a subclass from Touchable.
 */
public class pickCharacter02 : Touchable
{
	GameObject mGameObject;
	GameObject mPrefab;
	Vector3 mPosition;
    Vector3 mCharactersPosition;
    /// <summary>
    /// Starts false because character 1 is the default choice.
    /// </summary>
    public static bool mIsShowing = false;

    public override void OnTouch()
	{
        if (mIsShowing) { return; }
		OnMouseDown();
	}
	
	void OnMouseDown()
	{
        // Also guards the route where Unity calls OnMouseDown directly from a mouse click.
        if (mIsShowing) { return; }

        //destroy red puff before new red puff
        GameObject[] gameObjectsArray = GameObject.FindGameObjectsWithTag("prefabInstance");
        foreach (var obj in gameObjectsArray)
        {
            if (obj.name == "puff(Clone)")
            {
                Destroy(obj);
            }
        }

        mPrefab = GameObject.Find("puff");
        mPosition = GameObject.Find("/Characters").transform.position;

        // The unshifted anchor is kept for the character, and mPosition then becomes the puff
        // spawn point, 1.8 up and 2.8 toward negative z.
        mCharactersPosition = mPosition;
        
        mPosition.y += 1.8f;
        mPosition.z -= 2.8f;
        // The source also keeps this tag, but its name is puff rather than puff(Clone), so the
        // cleanup never destroys it.
        mPrefab.tag = "prefabInstance";

        Instantiate(mPrefab, mPosition, Quaternion.identity);
        Instantiate(mPrefab, mPosition, Quaternion.identity);
        Instantiate(mPrefab, mPosition, Quaternion.identity);
		
        mGameObject = GameObject.Find("/Characters/character_01");
        mGameObject.transform.position = new Vector3(-100, -100, 0);

        mGameObject = GameObject.Find("/Characters/character_02");
        mGameObject.transform.position = mCharactersPosition;

        mGameObject = GameObject.Find("/Characters/character_03");
        mGameObject.transform.position = new Vector3(-100, -100, 0);

        mGameObject = GameObject.Find("/Characters/character_04");
        mGameObject.transform.position = new Vector3(-100, -100, 0);

        mGameObject = GameObject.Find("/Characters/character_05");
        mGameObject.transform.position = new Vector3(-100, -100, 0);

        Statistics.Character = "czarna";
        Statistics.CharacterID = 2;


        // Clearing the other four flags lets each of those buttons respond again.
        mIsShowing = true;
        pickCharacter01.mIsShowing = false;
        pickCharacter03.mIsShowing = false;
        pickCharacter04.mIsShowing = false;
        pickCharacter05.mIsShowing = false;
	}
}
