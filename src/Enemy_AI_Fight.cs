/*
 * Drives a melee enemy that chases the current player over the NavMesh and attacks in bursts. Each
 * frame Update fetches the player from the GameController and follows it within
 * max_followdistance. Inside the agent's stopping distance it turns toward the player and counts
 * engaged time. Past engageTime, DoAttack picks a random attack, sets Attacknum and enables the
 * matching hit collider, and timed Invokes later clear both. Once isDead is set, the agent is
 * stopped and disabled.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.AI;

public class Enemy_AI_Fight : MonoBehaviour
{
    Animator anim;

    float speed;
    float direction;
    float distance;
    public float engageTime = 4f;
    public float max_followdistance = 25f;
    public float stopingdistance = 5f;

 
    Rigidbody body;
    public NavMeshAgent navAgent;
    public GameObject Target;

    bool canengage = false;
    public bool isDead = false;

    bool isAttack = false;
	float turnval ;
	float YPrevAngle;
    float timeCounter;
    int randomAttacknum;
    public int tempattacknum = 0;

    public CapsuleCollider[] AttackCollider;

    void Start()
    {
        anim = GetComponent<Animator>();
	       
        body = GetComponent<Rigidbody>();
        navAgent = GetComponent<NavMeshAgent>();

     

    }

    void Update()
    {
        Target = GameObject.FindWithTag("GameController").GetComponent<GameController>().curr_Player.gameObject;
        distance = Vector3.Distance(Target.transform.position, transform.position);
        if (!isDead)
        {
            if (distance < max_followdistance)
            {

                OnNavMeshAgent();

            }

            // stoppingDistance is copied from stopingdistance only in OnNavMeshAgent. Until the
            // player first comes within follow range, this compares against the component's own
            // setting.
            if (distance <= navAgent.stoppingDistance)
            {
                UpdateRotation();
                canengage = true;
            }
            else
                canengage = false;

            UpdateTurnValue();



            if (canengage)
            {
                // timeCounter keeps its value while the enemy is disengaged, so with engageTime 4
                // an attack needs more than 4 seconds of engaged time in total. After that,
                // isAttack stays true until DoAttack fires or engagement ends.
                if (timeCounter > engageTime)
                {
                    timeCounter = 0f;
                    isAttack = true;
                }
                else
                {
                    timeCounter += Time.deltaTime;
                }


            }
            else
                isAttack = false;




            if (isAttack)
            {
                DoAttack();
            }
        }
        else
        {
            if (navAgent.enabled)
            {
                navAgent.Stop();
                navAgent.enabled = false;
            }
           

        }





		// Stored last, so the next frame's UpdateTurnValue measures one frame's change in yaw.
		YPrevAngle = transform.eulerAngles.y;

    }

    public int get_RandomAttackNumber()
    {
        return randomAttacknum;
    }
    void DoAttack()
    {


        // An attack starts only from a layer 0 state tagged Idle. Otherwise isAttack stays set and
        // this retries on the next frame.
        if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Idle"))
        {

            // The int overload excludes the upper bound, so the result is 1 to 8.
            randomAttacknum = Random.Range(1, 9);

            tempattacknum = randomAttacknum;


            anim.SetInteger("Attacknum", randomAttacknum);

            OnAttackCollider();

            Invoke("Re_setAttackNumber", 0.8f);
            Invoke("Off_AttackColliders", 1f);

            isAttack = false;


        }



    }

    void OnAttackCollider()
    {

        if (randomAttacknum == 1)
        {
            AttackCollider[0].enabled = true;
        }
        else if (randomAttacknum == 2 || randomAttacknum == 3 || randomAttacknum == 4 || randomAttacknum==7   )
        {
            AttackCollider[1].enabled = true;
        }
        else if (randomAttacknum == 5 || randomAttacknum == 6 )
        {
            AttackCollider[2].enabled = true;
        }
        else if (randomAttacknum == 8)
        {
            AttackCollider[3].enabled = true;
        }


    }


    public void Off_AttackColliders()
    {
        foreach (CapsuleCollider cap in AttackCollider)
        {
            cap.enabled = false;
        }
    }

    public void Re_setAttackNumber()
    {

        anim.SetInteger("Attacknum", 0);

    }
    void OnNavMeshAgent()
    {
        if (!navAgent.enabled)
        {
            navAgent.enabled = true;
        }
        if (navAgent)
        {
            navAgent.SetDestination(Target.transform.position);
            // Normalised speed, e.g. a velocity of 1.75 over an agent speed of 3.5 gives 0.5.
            anim.SetFloat("Speed", (navAgent.velocity.magnitude / navAgent.speed));
            navAgent.stoppingDistance = stopingdistance;

        }
        }

    void UpdateTurnValue()
    {
        anim.SetBool("Engage", canengage);
        // DeltaAngle wraps around 360, so a yaw going from 350 to 10 gives 20, not -340.
        turnval = Mathf.DeltaAngle(YPrevAngle, transform.eulerAngles.y);
        anim.SetFloat("Turn", turnval);
    }

    void UpdateRotation()
    {
        Vector3 euler = transform.eulerAngles;
        euler.y = Quaternion.LookRotation(Target.transform.position - transform.position).eulerAngles.y;
        // Eases toward the target yaw by 6 × deltaTime of the remaining angle, about 10% per frame
        // at 60 fps.
        euler.y = Mathf.LerpAngle(transform.eulerAngles.y, euler.y, 6f * Time.deltaTime);
        transform.rotation = Quaternion.Euler(euler);
    }
}
