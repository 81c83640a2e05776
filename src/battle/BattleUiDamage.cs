/*
 * Damage popup that shows a hit as a negative number and fades out through an animator trigger.
 */
using UnityEngine;
using UnityEngine.UI;

namespace battle
{
    public class BattleUiDamage : MonoBehaviour
    {
        public Animator animator;
        public Text text;

        public void SetData(int damage)
        {
            // Damage 1500 reads -1,500 under an English culture.
            text.text = (-1 * damage).ToString("N0");
        }

        public void FadeOut()
        {
            animator.SetTrigger("DamageFadeOut");
        }

        public void SelfDestroy()
        {
            Destroy(gameObject);
        }
    }
}
