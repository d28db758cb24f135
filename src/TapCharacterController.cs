/*
 * Holds a hero's model and the scene objects that skills use as animation, effect-spawn and
 * enemy-position anchors. Init only stores the model. StartActive and Attack are empty virtual
 * hooks for subclasses. Skills set isUseSkill while their animation runs.
 */
using UnityEngine;


public class TapCharacterController : MonoBehaviour
{
    //hero
    public HeroModel heroModel;

    //prefabs
    public Animator animator;
    public GameObject realGo;
    public GameObject nearEnemyPos;
    public GameObject farEnemyPos;
    public GameObject fxAttack;
    public GameObject fxAttackSpawnPos;
    public GameObject fxBeamSpawnPos;
    public GameObject fxHeadSpawnPos;
    //skilll
    public SkillModel activeSkillModel;
    //event
    public SampleMecanimEventHandler stateEventHandle;
    //flag use skill
    public bool isUseSkill = false;

    //Options
    public float animationSpeed = 1f;
    
    //Functions

    public void Init(HeroModel heroModel)
    {
        this.heroModel = heroModel;
    }

    public virtual void StartActive()
    {
        
    }

    public virtual void Attack()
    {
        
    }
}
