/*
 * Shared state for a game piece: an index into CubeManager's animal-object pool plus its animal,
 * evolution and cube type, and a random-table number. SetSprite resolves the pooled object and has
 * AnimalTransformer dress it, turning the evolution into a motion. Destroy hands the object back
 * to the pool and clears the index.
 */
using UnityEngine;
using WelbeTec;
using WelbeTec.DesignPattern;

public class BaseCube {

    protected int ObjIndex { get; set; }
    protected eAnimalType AnimalType { get; set; }
    protected eEvolutionType EvolutionType { get; set; }
    protected eCubeType CubeType { get; set; }
    protected ushort RandomNo { get; set; }

    //銷毀
    public void Destroy()
    {
        CubeManager.Inst.DestroyAnimalObj(ObjIndex);
        // -1 makes AnimalObj return null, so later SetSprite calls on a destroyed cube do nothing.
        ObjIndex = -1;
    }

    protected void SetSprite()
    {
        //若沒有此物件，沒有執行的必要
        if (AnimalObj == null)
            return;

        if (AnimalType != eAnimalType.None)
        {
            eAnimalType animal = AnimalType;

            // A Monkey evolution replaces the stored animal type when drawing, while AnimalType
            // itself is left unchanged.
            if (EvolutionType == eEvolutionType.Monkey)
            {
                animal = eAnimalType.Monkey;
            }

			AnimalTransformer.Inst.ChangeAnimalType(AnimalObj, animal, ConvertEvolutionToMotion());
            AnimalObj.SetActive(true);
        }
        else
        {
            AnimalObj.SetActive(false);
        }
    }

    /// <summary>
    /// Square maps to YellowBlow, which AnimalTransformer draws with the Yellow set. Monkey and any
    /// unlisted evolution give Idle.
    /// </summary>
    private eAnimalMotion ConvertEvolutionToMotion()
    {
        eAnimalMotion motion;

        switch (EvolutionType)
        {
            case eEvolutionType.None:
                motion = eAnimalMotion.Idle;
                break;
            case eEvolutionType.Square:
                motion = eAnimalMotion.YellowBlow;
                break;
            case eEvolutionType.Horizontal:
                motion = eAnimalMotion.LR;
                break;
            case eEvolutionType.Vertical:
                motion = eAnimalMotion.UD;
                break;
            default:
                motion = eAnimalMotion.Idle;
                break;
        }

        return motion;

    }

    //動物物件
    private GameObject AnimalObj
    {
        get
        {
            // Index 0 is treated like "no object" here, so a pooled object at index 0 never
            // resolves through this property.
            if (ObjIndex <= 0)
            {
                return null;
            }

            return CubeManager.Inst.GetAnimalObj(ObjIndex);
        }
    }
}
