using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using UnityEngine.Events;
using UnityEngine.AI;

/// <summary>
/// Base for fighting characters: health, attack cooldown, damage hooks, freezing and hit or death
/// effects.
/// </summary>
public class Actor : State.Entity
{
    /// <summary>
    /// Returning true from a blocker cancels the whole hit.
    /// </summary>
    public delegate bool BoolAction();
    /// <summary>
    /// Takes the damage so far and returns the damage to pass on.
    /// </summary>
    public delegate int IntFilterAction(int re);
    [Header("攻击类型")]
    public AttackType attackType;

    public Animator animator;
    public NavMeshAgent agent;

    /// <summary>
    /// The default Attack() expects this object to carry an Actor component.
    /// </summary>
    public GameObject attackTarget;

    [Space]
    public float attackDistance = 1;
    [Space]
    public float attackSpace = 1.5f;

    [Space]
    [Header("属性")]
    public ActorAttribute actorAttribute;
    /// <summary>
    /// Current health; at 0 or below the actor counts as dead.
    /// </summary>
    public int blood;
    /// <summary>
    /// Starts at 0, so a new actor cannot attack until attackSpace seconds of unpaused time have
    /// passed.
    /// </summary>
    float attackTimer;

    public float attackClipTime;

    [Space]
    [Header("Buff")]
    public BuffSystem buffSystem = new BuffSystem();

    /// <summary>
    /// 身体的Mesh
    /// </summary>
    [Space]
    public List<GameObject> bodyMeshs = new List<GameObject>();
    [Space]
    public Renderer[] meshRenderers;
    /// <summary>
    /// 阻止是否受伤的委托
    /// </summary>
    public Dictionary<long, BoolAction> blockActionsDic = new Dictionary<long, BoolAction>();
    /// <summary>
    /// 对Damage进行过滤的委托
    /// </summary>
    public Dictionary<long, IntFilterAction> damageFilterActionsDic = new Dictionary<long, IntFilterAction>();

    [Space]
    [Header("影子物体")]
    public GameObject shadowObj;

    /// <summary>
    /// 攻击时间
    /// 攻击动作开始播放
    /// </summary>
    public UnityAction attackEvent;
    /// <summary>
    /// 攻击结束
    /// 攻击动作执行结束
    /// </summary>
    public UnityAction attackAfterEvent;
    /// <summary>
    /// 攻击某一个
    /// </summary>
    public UnityAction<Actor, int, bool> attackActorEvent;
    /// <summary>
    /// 被攻击
    /// </summary>
    public UnityAction beAttackEvent;
    /// <summary>
    /// 被攻击结束后
    /// </summary>
    public UnityAction beAttackAfterEvent;
    /// <summary>
    /// 死亡
    /// </summary>
    public UnityAction deathEvent;
    /// <summary>
    /// 死亡后
    /// </summary>
    public UnityAction deathAfterEvent;

    protected Coroutine flashCoroutine;

    protected override void OnInit()
    {
        agent = GetComponent<NavMeshAgent>();

        actorAttribute.actor = this;
        actorAttribute.UpdateAttributes();

        buffSystem.actor = this;
    }

    protected override void Update()
    {
        //时间操持为0
        if (Time.timeScale == 0f)
        {
            return;
        }

        if (attackTimer < attackSpace)
        {
            attackTimer += Time.deltaTime;
        }

        // Caps the timer, e.g. attackSpace 1.5, timer 1.48, deltaTime 0.033 gives 1.513, which is
        // cut back to 1.5.
        if (attackTimer > attackSpace)
        {
            attackTimer = attackSpace;
        }
        base.Update();
        buffSystem.OnUpdate();
    }

    /// <summary>
    /// The events wrap Attack(), so overrides of Attack still fire both.
    /// </summary>
    public virtual void AttackTarget()
    {
        attackEvent?.Invoke();//执行委托

        Attack();

        attackAfterEvent?.Invoke();//执行委托

    }

    protected virtual void Attack()
    {
        Attack(attackTarget.GetComponent<Actor>());
    }

    public void Attack(Actor targetActor)
    {
        // Reset before the null check, so a swing with no target still costs a full cooldown.
        attackTimer = 0;
        //攻击敌人

        if (!targetActor)
        {
            return;
        }

        targetActor.BeAttack(actorAttribute.calculateAttribute.attack);
    }

    public bool CanAttack => attackTimer >= attackSpace;

    /// <summary>
    /// 重置攻击状态
    /// </summary>
    public void ResetAttackStates()
    {
        attackTimer = 0;
    }

    public virtual void BeAttack(Attacker attacker)
    {
        attacker.Attack(this);
    }

    /// <summary>
    /// Returns the damage taken, or 0 if blocked or already dead; beAttackEvent fires before the
    /// dead check.
    /// </summary>
    public int BeAttack(int desBlood)
    {
        if (BlockBeAttack())
        {
            return 0;
        }
        desBlood = FilterDamage(desBlood);

        beAttackEvent?.Invoke();
        if (blood <= 0)
        {
            return 0;
        }
        // A lethal hit still returns the full amount, e.g. blood 5 and damage 8 leave blood at 0
        // and return 8.
        blood -= desBlood;



        if (blood <= 0)
        {
            blood = 0;
            // OnDeath runs before beAttackAfterEvent, so after-hit listeners already see the death
            // state.
            OnDeath();//执行死亡方法
        }
        beAttackAfterEvent?.Invoke();
        return desBlood;
    }

    /// <summary>
    /// 判断角色是死亡 
    /// </summary>
    public virtual bool IsDeath
    {
        get
        {
            return blood <= 0;
        }
    }

    /// <summary>
    /// 判断是否被冻住
    /// </summary>
    public virtual bool IsFrezz
    {
        get
        {
            // Without an animator the actor never counts as frozen; Freeze marks it by setting
            // animator speed to 0.
            if (!animator)
            {
                return false;
            }

            if (animator.speed != 0)
            {
                return false;
            }

            return true;
        }
    }

    /// <summary>
    /// 阻止伤害的判断
    /// </summary>
    /// <returns></returns>
    private bool BlockBeAttack()
    {
        // Any single blocker is enough to cancel the hit.
        foreach(var action in blockActionsDic.Values)
        {
            if(action())
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 对Damage进行过滤
    /// </summary>
    /// <param name="damage"></param>
    /// <returns></returns>
    private int FilterDamage(int damage)
    {
        int re = damage;
        // Filters are chained, each taking the previous result, e.g. halving and then subtracting
        // 2 turns 10 into 3. The order follows dictionary enumeration, so non-commuting filters
        // can give different results.
        foreach (var action in damageFilterActionsDic.Values)
        {
            re = action(re);
        }
        return re;
    }

    /// <summary>
    /// 当死亡的时候
    /// </summary>
    protected virtual void OnDeath()
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// 面朝某个点
    /// 只会左右
    /// </summary>
    /// <param name="targetPos"></param>
    public void FaceToTarget(Vector3 targetPos)
    {
        Vector3 dir = targetPos - transform.position;
        // Only the yaw changes, because height differences are projected away.
        dir = Vector3.ProjectOnPlane(dir, Vector3.up);//投影
        float angel = Vector3.SignedAngle(Vector3.forward, dir, Vector3.up);
        transform.rotation = Quaternion.Euler(0, angel, 0);
    }

    /// <summary>
    /// 面朝某个点并缓慢旋转
    /// 只会左右
    /// </summary>
    /// <param name="targetPos"></param>
    public void FaceToTargetRotation(Vector3 targetPos,float speed=300f)
    {
        Vector3 dir = targetPos - transform.position;
        dir = Vector3.ProjectOnPlane(dir, Vector3.up);//投影
        float angel = Vector3.SignedAngle(Vector3.forward, dir, Vector3.up);
        var toRotation = Quaternion.Euler(0, angel, 0);

        // speed is in degrees per second; at 300 and 60 frames per second, a 180 degree turn takes
        // 0.6 s.
        transform.rotation = Quaternion.RotateTowards(transform.rotation, toRotation, speed* Time.deltaTime);
    }

    //回血方法
    public int AddBlood(int bloodAddtion)
    {
        if (IsDeath)
        {
            return 0;
        }

        // Already at or above the maximum adds nothing.
        if (blood >= actorAttribute.calculateAttribute.blood)
        {
            return 0;
        }
        int oldValue = blood;
        blood += bloodAddtion;
        blood = Mathf.Clamp(blood, 0, actorAttribute.calculateAttribute.blood);

        // Returns the amount actually healed, e.g. blood 90, maximum 100 and a heal of 25 return
        // 10.
        return blood - oldValue;
    }

    /// <summary>
    ///  冻住
    /// </summary>
    public virtual void Freeze()
    {
        // Dead actors are not frozen; disabling the agent stops its movement.
        if (IsDeath)
        {
            return;
        }
        if (animator)
        {
            animator.speed = 0;
        }
        if (agent)
        {
            agent.enabled = false;
        }
    }

    /// <summary>
    /// 结束冻住
    /// </summary>
    public virtual void EndFrezze()
    {
        if (animator)
        {
            animator.speed = 1;
        }
        if (agent)
        {
            agent.enabled = true;
        }
    }

    /// <summary>
    /// 溶解效果
    /// </summary>
    public void Dissolve()
    {
        if(meshRenderers==null || meshRenderers.Length == 0)
        {
            return;
        }

       StartCoroutine(DissolveUpdate());
    }

    IEnumerator DissolveUpdate()
    {
        // Waits 1 s, then raises the value by deltaTime each frame, so going from 0 to 1 takes
        // about one more second.
        yield return new WaitForSeconds(1);
        var dissolveAmount = 0f;
        // MoveTowards stops exactly at 1, so the loop ends. The value is read from the first
        // renderer and written to all of them.
        while (dissolveAmount!=1)
        {
            dissolveAmount = meshRenderers[0].material.GetFloat("_DissolveAmount");
            dissolveAmount = Mathf.MoveTowards(dissolveAmount, 1f, Time.deltaTime);
            foreach (var item in meshRenderers)
            {
                // Renderer.material gives each renderer its own material instance, so shared
                // materials stay unchanged.
                item.material.SetFloat("_DissolveAmount", dissolveAmount);
            }
            yield return null;
        }
    }

    /// <summary>
    /// 受伤闪烁效果
    /// </summary>
    public void BeAttackFlash()
    {
        if (meshRenderers == null || meshRenderers.Length == 0 || IsDeath || IsFrezz)
        {
            return;
        }
        // Stopping the running flash first keeps overlapping hits from fighting over the emission
        // value.
        if (flashCoroutine != null)
        {
            StopCoroutine(flashCoroutine);
        }
        flashCoroutine = StartCoroutine(Flash());
    }

    protected IEnumerator Flash()
    {
        var colorValue = 0f;
        while (colorValue != 1)
        {
            colorValue = meshRenderers[0].material.GetFloat("_EmissionValue");

            // Emission stays at 1 for a frame and then 0.2 s before it drops to 0; each loop runs
            // only once because the value is overwritten before the check.
            colorValue = 1;
            foreach (var item in meshRenderers)
            {
                item.material.SetFloat("_EmissionValue", colorValue);
            }
            yield return null;
        }

        yield return new WaitForSeconds(0.2f);
        while (colorValue != 0)
        {
            colorValue = meshRenderers[0].material.GetFloat("_EmissionValue");

            colorValue = 0;
            foreach (var item in meshRenderers)
            {
                item.material.SetFloat("_EmissionValue", colorValue);
            }
            yield return null;
        }
    }

    /// <summary>
    /// DrawGizmos
    /// </summary>
    protected virtual void OnDrawGizmos()
    {
        // Shows attackDistance as a red wire sphere in the editor.
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position,attackDistance);
    }

}
