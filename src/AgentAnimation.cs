/*
 * Sets public flags from parameterless methods, two of which also shake the main camera. Nothing
 * in this class clears the flags.
 */
using UnityEngine;

public class AgentAnimation : MonoBehaviour {

    public bool skillAttack = false;
    public bool skillHit = false;
    public bool normalHit = false;

    void normalAttack()
    {
        normalHit = true;
    }

    void AttackNotify()
    {
        MainGameUnity.instance.MainCamera.Shake(1);
        skillAttack = true;
    }

    void skillOneHit()
    {
        skillHit = true;
    }

    void spawnHitGround()
    {
        MainGameUnity.instance.MainCamera.Shake(1);
    }
}
