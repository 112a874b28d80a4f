/*
 * Declares an empty animator state behaviour that adds nothing to its base.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;


public class 范围伤害 : StateMachineBehaviour
{
    
}
