/*
 * A thrown piece that sits in one of three throw slots. The constructor draws a pooled object from
 * CubeManager, puts it at the slot's THROWPOSITION, makes its collider solid, rolls its animal and
 * evolution, and dresses it with BaseCube.SetSprite. ResetCube rerolls the piece, and FeverCube
 * forces an evolution based on the slot. The item swap is a two-step iTween: the piece shrinks,
 * then after ItemChangeCube_End it rerolls and grows back. Slot 0 is drawn at 1.3 scale, the
 * others at 1.
 */
using UnityEngine;
using WelbeTec.DesignPattern;

public class ThrowCube : BaseCube
{

    public ThrowCube(int positionIndex)
    {
        // Stage 12 gives 1012. The ushort cast wraps any value above 65535.
        RandomNo = (ushort)(Singleton<AnimalBoard>.Inst.NowStageNo + 1000);
        // Must be set before AnimalObj is used on the next line.
        ObjIndex = CubeManager.Inst.ResetAnimalObj();
        AnimalObj.transform.localPosition = GConst.THROWPOSITION[positionIndex];

        BoxCollider2D AnimalCollider = AnimalObj.GetComponent<BoxCollider2D>();
        // A non-trigger collider gives solid collisions instead of trigger callbacks.
        AnimalCollider.isTrigger = false;

        CubeType = eCubeType.Throw;

        // The roll must come before SetSprite, which reads AnimalType and EvolutionType.
        RandomAnimalType();
        SetSprite();
    }

    public void ResetCube(int positionIndex)
    {
        SetAnimalVisible(true);
        RandomAnimalType();
        SetSprite();
        // AnimalTransformer enables the Animator and starts a state, so it is switched off
        // afterward to keep the piece still in its slot.
        AnimalObj.GetComponent<Animator>().enabled = false;

        // Scale is set after SetSprite because SetSprite resets it to one.
        if (positionIndex == 0)
        {
            AnimalObj.transform.localScale = new Vector3(1.3f, 1.3f);
        }
        else
        {
            AnimalObj.transform.localScale = new Vector3(1f, 1f);
        }
    }

    /// <summary>
    /// Keeps the current animal and only forces the evolution: slot 0 becomes Square (yellow blow),
    /// slot 1 Vertical, and any other slot Horizontal.
    /// </summary>
    public void FeverCube(int positionIndex)
    {
        SetAnimalVisible(true);

        switch (positionIndex)
        {
            case 0:
                EvolutionType = eEvolutionType.Square;
                break;
            case 1:
                EvolutionType = eEvolutionType.Vertical;
                break;
            default:
                EvolutionType = eEvolutionType.Horizontal;
                break;
        }

        SetSprite();
        AnimalObj.GetComponent<Animator>().enabled = false;

        if (positionIndex == 0)
        {
            AnimalObj.transform.localScale = new Vector3(1.3f, 1.3f);
        }
        else
        {
            AnimalObj.transform.localScale = new Vector3(1f, 1f);
        }
    }

    //道具瞬變的動畫
    public void ItemChangeCube_Start()
    {
        // Acts only on a visible piece while the RandomThrow item is in use. The shrink's
        // completion calls ScaleToZeroComplete on CubeManager's object, with this cube as the
        // parameter.
        if (AnimalObj.activeSelf && CubeManager.Inst.IsUseItem && CubeManager.Inst.UsingItem == eItemType.RandomThrow)
        {
            ScaleAnimation(0.001f, "ScaleToZeroComplete", CubeManager.Inst.Self, this);
        }
    }

    public void ItemChangeCube_End()
    {
        // The item is still active here, so the roll goes through GetItemResetType with the
        // previous animal type.
        RandomAnimalType();
        SetSprite();
        SetAnimalVisible(false);
        AnimalObj.GetComponent<Animator>().enabled = false;
        // SetSprite reset the scale to one, so it is forced back to near zero for the grow to
        // start small.
        AnimalObj.transform.localScale = new Vector3(0.001f, 0.001f);

        SetAnimalVisible(true);
        // Grows to 1.3, the front-slot size, and then calls ScaleToOneComplete on CubeManager's
        // object.
        ScaleAnimation(1.3f, "ScaleToOneComplete", CubeManager.Inst.Self, this);
    }

    /// <summary>
    /// Tweens over 0.25 s. On completion, iTween sends the message named by functionName to target,
    /// passing other as the parameter.
    /// </summary>
    public void ScaleAnimation(float scale, string functionName, GameObject target, object other)
    {
        iTween.ScaleTo(AnimalObj, iTween.Hash(
                                   "scale", new Vector3(scale, scale),
                                   "oncomplete", functionName,
                                   "oncompletetarget", target,
                                   "oncompleteparams", other,
                                   "time", 0.25f));
    }

    /// <summary>
    /// Priority order is tutorial sequence, then the RandomThrow item, then the random table. The
    /// evolution is always drawn from the random table, whatever path chose the animal.
    /// </summary>
    private void RandomAnimalType()
    {
        //新手引導專用的產生方式
        if (NewHandManager.Inst.InNewHand(Singleton<AnimalBoard>.Inst.NowStageNo))
        {
            AnimalType = CubeManager.Inst.GetNewHandThrowAnimalType();
        }
        //否則判斷是否有用道具
        else if (CubeManager.Inst.IsUseItem && CubeManager.Inst.UsingItem == eItemType.RandomThrow)
        {
            AnimalType = CubeManager.Inst.GetItemResetType(RandomNo, AnimalType);
        }
        //否則隨機產生
        else
            AnimalType = CubeManager.Inst.GetRandomAnimalType(RandomNo);

        EvolutionType = CubeManager.Inst.GetRandomEvolutionType(RandomNo);
    }

    public void SetAnimalVisible(bool visible)
    {
        AnimalObj.SetActive(visible);
    }

    public void SetAnimalPosition(Vector3 position)
    {
        AnimalObj.transform.localPosition = position;
    }

    public eAnimalType GetAnimalType()
    {
        return AnimalType;
    }

    public eEvolutionType GetEvolutionType()
    {
        return EvolutionType;
    }

    /// <summary>
    /// Hides BaseCube's private AnimalObj and has no index check. BaseCube.SetSprite still uses its
    /// own version, which returns null for an index of 0 or below.
    /// </summary>
    public GameObject AnimalObj
    {
        get
        {
            return CubeManager.Inst.GetAnimalObj(ObjIndex);
        }
    }
}
