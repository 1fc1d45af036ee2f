using UnityEngine;

/// <summary>
/// Health of the object that takes hits. Each hit costs the hitting object's AttackGiver damage.
/// </summary>
public class HealthManager : MonoBehaviour
{
    public int health = 100;

    public void OnHit(Collision col)
    {
        OnHit(col.collider);
    }

    public void OnHit(Collider col)
    {
        health = health - col.gameObject.GetComponent<AttackGiver>().DamageToGiveval;
        // An enemy at 0 is dead: Enemy_AI_Fight stops its agent on its next Update.
        if (health <= 0 && GetComponent<Enemy_AI_Fight>() != null)
        {
            GetComponent<Enemy_AI_Fight>().isDead = true;
        }
    }
}
