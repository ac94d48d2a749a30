/*
 * Reskins a pooled animal GameObject for a given animal type and state. Most public calls first
 * run InitGameObject, which looks up the Animator and every part sprite by child name and caches
 * them in the singleton's fields. The cache therefore describes only the animal from the latest
 * call, and each call must pass the animal again. Sprite data comes from GData's per-type
 * sAnimalBodyInfo, whose nine-entry arrays map by index onto body, back, two white eyes, two black
 * eyes, two mouths and snivel. A look change ends with an immediate CrossFade to a named animator
 * state.
 */
using UnityEngine;
using WelbeTec.DesignPattern;

public class AnimalTransformer : Singleton<AnimalTransformer>
{

	/// <summary>
	/// All these fields are overwritten on each InitGameObject call and are not tied to one animal.
	/// </summary>
	private GameObject mAnimalObj;

	private GameObject mWhiteEyes;
	private GameObject mBlackEyes;

	private GameObject mArrow;
	private UISprite mArrow_LR;	
	private UISprite mArrow_UD;	

	private UISprite mBody;
	private UISprite mBack;
	private UISprite mWhiteLeye;
	private UISprite mWhiteReye;
	private UISprite mBlackLeye;
	private UISprite mBlackReye;
	private UISprite mMouthClose;
	private UISprite mMouthOpen;
	private UISprite mSnivel;

	/// <summary>
	/// Set by both ChangeAnimalType overloads just before the sprites are applied.
	/// </summary>
	private sAnimalBodyInfo mInfo;

	private Animator mAnim;
	private Animator mBackAnim;


	/// <summary>
	/// Expects the child layout arrow/{arrow_lr, arrow_ud}, body, back, and face/{eyes/{whiteeyes,
	/// blackeyes}/{leye, reye}, mouth/{close, open}, snivel}. It always enables the main Animator
	/// and disables the back Animator.
	/// </summary>
	private void InitGameObject(GameObject animal)
	{
		mAnimalObj = animal;
		mAnim = mAnimalObj.GetComponent<Animator>();
		mAnim.enabled = true;

		mArrow = mAnimalObj.FindChildGameObjectByName( "arrow" );
		mArrow_LR = mArrow.FindChildGameObjectByName("arrow_lr").GetComponent<UISprite>();
		mArrow_UD = mArrow.FindChildGameObjectByName("arrow_ud").GetComponent<UISprite>();

		mBody = mAnimalObj.FindChildGameObjectByName("body").GetComponent<UISprite>();
		mBack = mAnimalObj.FindChildGameObjectByName("back").GetComponent<UISprite>();
		mBackAnim = mBack.gameObject.GetComponent<Animator>();
		// The back Animator stays off unless MonkeyEnable(true) turns it on.
		mBackAnim.enabled = false;

		GameObject face = mAnimalObj.FindChildGameObjectByName( "face" );	
		GameObject eyes = face.FindChildGameObjectByName( "eyes" );
		mWhiteEyes = eyes.FindChildGameObjectByName( "whiteeyes" );
		mBlackEyes = eyes.FindChildGameObjectByName( "blackeyes" );
		mWhiteLeye = mWhiteEyes.FindChildGameObjectByName("leye").GetComponent<UISprite>();
		mWhiteReye = mWhiteEyes.FindChildGameObjectByName("reye").GetComponent<UISprite>();
		mBlackLeye = mBlackEyes.FindChildGameObjectByName("leye").GetComponent<UISprite>();
		mBlackReye = mBlackEyes.FindChildGameObjectByName("reye").GetComponent<UISprite>();

		GameObject mouth = face.FindChildGameObjectByName( "mouth" );
		mMouthClose = mouth.FindChildGameObjectByName("close").GetComponent<UISprite>();
		mMouthOpen = mouth.FindChildGameObjectByName("open").GetComponent<UISprite>();
		mSnivel = face.FindChildGameObjectByName("snivel").GetComponent<UISprite>();
	}
	
	/// <summary>
	/// Returns null for None without touching the object. Otherwise it initializes, decides whether
	/// the Animator may run, loads the body info and applies the motion, in that order.
	/// </summary>
	public GameObject ChangeAnimalType(GameObject animal, eAnimalType type,  eAnimalMotion motion = eAnimalMotion.Idle)
	{
		if (type == eAnimalType.None)
		{
			return null;
		}

		InitGameObject( animal );
		// This runs after InitGameObject, which enabled the Animator, so Pea and TrashCan end up
		// with a disabled Animator. The later CrossFade then has no running controller to play on.
		CheckAnimatorEnable( type );

		// The list is indexed by the enum's integer value, so it must hold an entry at every used
		// type value.
		mInfo = Singleton<GData>.Inst.AnimalBodyInfoList[(int)type];
		SetMotionSprite( motion );

		return mAnimalObj;
	}
	
	/// <summary>
	/// Unlike the motion overload, this one skips CheckAnimatorEnable, so the Animator stays
	/// enabled for every type.
	/// </summary>
	public GameObject ChangeAnimalType(GameObject animal, eAnimalType type, bool lrArrow, bool udArrow, eBomb bomb)
	{
		if (type == eAnimalType.None)
		{
			return null;
		}

		InitGameObject( animal );
	
		mInfo = Singleton<GData>.Inst.AnimalBodyInfoList[(int)type];
		SetMixSprite(lrArrow, udArrow, bomb);

		return mAnimalObj;
	}


	public void MonkeyEnable(GameObject animal, bool enable)
	{
		InitGameObject( animal );
		mBackAnim = mBack.gameObject.GetComponent<Animator>();

		// Enabling switches on the back Animator and jumps the main one to "MonkeyOpen". Disabling
		// returns to "MyIdle".
		if (enable)
		{
			mBackAnim.enabled = true;			
			mAnim.CrossFade("MonkeyOpen", 0f);
		}
		else
		{ 
			mBackAnim.enabled = false;
			mAnim.CrossFade("MyIdle", 0f);
		}
	}

	/// <summary>
	/// Pea and TrashCan are the only types whose Animator is turned off.
	/// </summary>
	private void CheckAnimatorEnable(eAnimalType type)
	{
		if (type == eAnimalType.Pea || type == eAnimalType.TrashCan)
		{ 
			mAnim.enabled = false;
		}
		else
		{ 
			mAnim.enabled = true;
		}
	}

	/// <summary>
	/// Both branches keep the same stacking: back, then body, then white eyes, then mouths, then
	/// black eyes and snivel on top. The raised set is the normal set shifted up by five.
	/// </summary>
	public GameObject ChangeDepth(GameObject animal, eAnimalType type, bool isUpDepth)
	{
		if (type == eAnimalType.None)
		{
			return null;
		}
		
		InitGameObject( animal );

		if (isUpDepth == true)
		{
			mBody.depth = 111;
			mBack.depth = 110;
			mWhiteLeye.depth = 112;
			mWhiteReye.depth = 112;
			mBlackLeye.depth = 114;
			mBlackReye.depth = 114;
			mMouthClose.depth = 113;
			mMouthOpen.depth = 113;
			mSnivel.depth = 114;
		}
		else
		{
			mBody.depth = 106;
			mBack.depth = 105;
			mWhiteLeye.depth = 107;
			mWhiteReye.depth = 107;
			mBlackLeye.depth = 109;
			mBlackReye.depth = 109;
			mMouthClose.depth = 108;
			mMouthOpen.depth = 108;
			mSnivel.depth = 109;
		}

		return mAnimalObj;
	}

	/// <summary>
	/// Does not run InitGameObject, so only mAnimalObj and mAnim change and the sprite caches still
	/// point at the previous animal. Monkey and any unlisted evolution fall back to "MyIdle".
	/// </summary>
	public void ChangeAnimator(GameObject animal, eEvolutionType evoType)
	{
		mAnimalObj = animal;
		mAnim = mAnimalObj.GetComponent<Animator>();

		string animatorName = "MyIdle";

		switch (evoType)
		{
			case eEvolutionType.None:
				animatorName = "MyIdle";
				break;
			case eEvolutionType.Horizontal:
				animatorName = "MyLR";
				break;
			case eEvolutionType.Vertical:
				animatorName = "MyUD";
				break;
			case eEvolutionType.Square:
				animatorName = "MyBlow";
				break;
			default:
				animatorName = "MyIdle";
                break;
		}

		mAnim.CrossFade(animatorName, 0f);
	}


	/// <summary>
	/// Idle and Fly hide the arrows, while UD and LR show one arrow sprite. RedBlow uses the Red
	/// set. Any other motion, such as the YellowBlow that BaseCube sends for Square, uses the
	/// Yellow set with "MyBlow".
	/// </summary>
	private void SetMotionSprite(eAnimalMotion motion)
	{
		// The allocated array is replaced by a reference to the info's own array in every branch.
		sBodyInfo[] bodyInfo = new sBodyInfo[GConst.ANIMALBODYNUMBER];
		string animatorName = "MyIdle";

		switch(motion)
		{
			case eAnimalMotion.Idle:
				mArrow.SetActive( false );
				bodyInfo = mInfo.Normal;
				animatorName = "MyIdle";
				break;
			case eAnimalMotion.Fly:
				mArrow.SetActive( false );
				bodyInfo = mInfo.Normal;
				animatorName = "MyFly";
				break;
			case eAnimalMotion.UD:
				mArrow.SetActive( true );
				mArrow_LR.enabled = false; mArrow_UD.enabled = true;
				bodyInfo = mInfo.Normal;
				animatorName = "MyUD";
				break;
			case eAnimalMotion.LR:
				mArrow.SetActive( true );
				mArrow_LR.enabled = true; mArrow_UD.enabled = false;
				bodyInfo = mInfo.Normal;
				animatorName = "MyLR";
				break;
			case eAnimalMotion.RedBlow:
				mArrow.SetActive( false );
				bodyInfo = mInfo.Red;
				animatorName = "MyBlow";
				break;
			default:
				mArrow.SetActive( false );
				bodyInfo = mInfo.Yellow;
				animatorName = "MyBlow";
				break;
		}

		// Clears any scale or rotation left on a reused object. Callers that want another scale,
		// as ThrowCube does with 1.3, must set it after this call.
		mAnimalObj.transform.localScale = Vector3.one;
		mAnimalObj.transform.localRotation = Quaternion.identity;
		mWhiteEyes.transform.localScale = Vector3.one;
		mWhiteEyes.transform.localRotation = Quaternion.identity;
		mBlackEyes.transform.localScale = Vector3.one;
		mBlackEyes.transform.localRotation = Quaternion.identity;

		// Slot order is fixed: 0 body, 1 back, 2–3 white eyes, 4–5 black eyes, 6 closed mouth, 7
		// open mouth, 8 snivel.
		SetBodyInfo(ref mBody, bodyInfo[0]);
		SetBodyInfo(ref mBack, bodyInfo[1]);
		SetBodyInfo(ref mWhiteLeye, bodyInfo[2]);
		SetBodyInfo(ref mWhiteReye, bodyInfo[3]);
		SetBodyInfo(ref mBlackLeye, bodyInfo[4]);
		SetBodyInfo(ref mBlackReye, bodyInfo[5]);
		SetBodyInfo(ref mMouthClose, bodyInfo[6]);
		SetBodyInfo(ref mMouthOpen, bodyInfo[7]);
		SetBodyInfo(ref mSnivel, bodyInfo[8]);

		mAnim.CrossFade(animatorName, 0f);
	}

	/// <summary>
	/// The bomb picks the sprite set. Arrows are shown for any bomb, driven only by the two flags.
	/// Without a bomb, exactly one flag picks "MyLR" or "MyUD". With both flags set, the Normal set
	/// and "MyIdle" play while both arrow sprites show.
	/// </summary>
	private void SetMixSprite(bool lrArrow, bool udArrow, eBomb bomb)
	{
		sBodyInfo[] bodyInfo = new sBodyInfo[GConst.ANIMALBODYNUMBER];
		string animatorName = "MyIdle";
		switch(bomb)
		{
			case eBomb.Yellow:
				bodyInfo = mInfo.Yellow;
				animatorName = "MyBlow";
				break;
			case eBomb.Red:
				bodyInfo = mInfo.Red;
				animatorName = "MyBlow";
				break;
			default:
				bodyInfo = mInfo.Normal;
				if (lrArrow == true && udArrow == false)
				{ 
					animatorName = "MyLR";
				}
				else if (lrArrow == false && udArrow == true)
				{
					animatorName = "MyUD";
				}
				break;
		}

		// Only when both flags are false is the whole arrow group hidden.
		if (lrArrow == false && udArrow == false)
		{ 
			mArrow.SetActive( false );
		}
		else
		{ 
			mArrow.SetActive( true );
			mArrow_LR.enabled = lrArrow; mArrow_UD.enabled = udArrow;
		}

		mAnimalObj.transform.localScale = Vector3.one;
		mAnimalObj.transform.localRotation = Quaternion.identity;
		mWhiteEyes.transform.localScale = Vector3.one;
		mWhiteEyes.transform.localRotation = Quaternion.identity;
		mBlackEyes.transform.localScale = Vector3.one;
		mBlackEyes.transform.localRotation = Quaternion.identity;

		SetBodyInfo(ref mBody, bodyInfo[0]);
		SetBodyInfo(ref mBack, bodyInfo[1]);
		SetBodyInfo(ref mWhiteLeye, bodyInfo[2]);
		SetBodyInfo(ref mWhiteReye, bodyInfo[3]);
		SetBodyInfo(ref mBlackLeye, bodyInfo[4]);
		SetBodyInfo(ref mBlackReye, bodyInfo[5]);
		SetBodyInfo(ref mMouthClose, bodyInfo[6]);
		SetBodyInfo(ref mMouthOpen, bodyInfo[7]);
		SetBodyInfo(ref mSnivel, bodyInfo[8]);

		mAnim.CrossFade(animatorName, 0f);
	}

	/// <summary>
	/// An empty SpriteName disables the part and leaves its old size, position and sprite name in
	/// place. Sizes are truncated to int, so 59.9 becomes 59.
	/// </summary>
	private void SetBodyInfo(ref UISprite sp, sBodyInfo info)
	{
		if (info.SpriteName == string.Empty)
		{
			sp.enabled = false;
			return;
		}
		else
		{
			sp.enabled = true;
		}

		sp.SetDimensions((int)info.Size.x, (int)info.Size.y);
		sp.gameObject.transform.SetLocalPositionX( info.Pos.x );
		sp.gameObject.transform.SetLocalPositionY( info.Pos.y );
		sp.spriteName = info.SpriteName;
	}	
}
