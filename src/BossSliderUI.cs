/*
 * Shows a boss enemy's health bar and name. It listens for enemy registrations and keeps the last
 * registered enemy whose IsBoss flag is set. Each frame it sets the bar fill and the label from
 * that enemy's Health and Data. HideObject stays hidden until a boss is registered, and it is
 * hidden again once the fill reaches zero.
 */
using UnityEngine.UI;
using UnityEngine;

    public partial class BossSliderUI : MonoBehaviour
    {
        public Image BossSlider;
        public Text BossName;
        public GameObject HideObject;

        private Health _BossEnemyHealth;
        private Enemy _BossEnemy;

        void Awake()
        {

            EventManager.OnRegisterEnemy += OnRegisterEnemy;
        }

        void OnDestroy()
        {
            EventManager.OnRegisterEnemy -= OnRegisterEnemy;
        }

        private void OnRegisterEnemy(Transform trans)
        {
            Enemy enemy = trans.GetComponent<Enemy>();

            // A later boss registration replaces the earlier one, and enemies that are not bosses
            // are ignored.
            if(enemy != null && enemy.IsBoss)
            {
                _BossEnemyHealth = trans.GetComponent<Health>();
                _BossEnemy = enemy;
            }
        }

        void Update()
        {
            if (BossSlider != null)
            {
                HideObject.gameObject.SetActive(_BossEnemyHealth != null);

                if (_BossEnemyHealth != null)
                {
                    BossSlider.fillAmount = Mathf.Clamp01(_BossEnemyHealth.CurrentHealth / _BossEnemyHealth.StartHealth);

                    BossName.text = "敌人老大: "+_BossEnemy.Data.UIFriendlyName;

                        HideObject.SetActive(BossSlider.fillAmount == 0 ? false : true);
                }
        }
    }
}
