// Stand-in for the Final IK demo's CharacterAnimationThirdPerson: raises animator triggers from the user control state.
using UnityEngine;

namespace RootMotion.Demos
{
    public class CharacterAnimationThirdPerson : MonoBehaviour
    {
        public Animator animator;
        private UserControlThirdPerson userControl;
        private UserControlThirdPerson.State last;

        private void Awake()
        {
            if (animator == null)
                animator = GetComponent<Animator>();
            userControl = GetComponentInParent<UserControlThirdPerson>();
        }

        private void Update()
        {
            if (userControl == null || animator == null)
                return;
            UserControlThirdPerson.State s = userControl.state;
            if (s.reload && !last.reload) animator.SetTrigger("Reload");
            if (s.skill && !last.skill) animator.SetTrigger("Skill");
            if (s.die && !last.die) animator.SetTrigger("Die");
            if (s.reborn)
            {
                animator.SetTrigger("Reborn");
                userControl.state.reborn = false;
            }
            last = s;
        }
    }
}
