/*
 * Drives a health bar for a group registered through EventManager's ally event. The bar is hidden
 * on enable and shown once a registered object has a Health component. Each hit on any registered
 * object recomputes the bar as the average health fraction of those still present.
 */
using UnityEngine;


public partial class ConvoyUI : MonoBehaviour {

    public GameObject ConvoySliderObj;
    public UnityEngine.UI.Image ConvoySlider;

    private System.Collections.Generic.List<Health> _enemysHealth = new System.Collections.Generic.List<Health>();


    #region Event Methods

    protected void OnEnable()
    {
        // Subscribes on enable and unsubscribes on disable, so registrations are heard only while
        // this object is active.
        EventManager.OnRegisterAlly += RegisterEnemy;

        if (ConvoySliderObj != null) ConvoySliderObj.SetActive(false);
    }

    protected void OnDisable()
    {
        EventManager.OnRegisterAlly -= RegisterEnemy;
    }

    #endregion


    protected void RegisterEnemy(Transform trans)
    {
        Health enemysHealth = trans.GetComponent<Health>();

        // Objects without Health are ignored and leave the bar hidden.
        if (enemysHealth != null)
        {
            _enemysHealth.Add(enemysHealth);

            enemysHealth.OnHit += OnEnemyHit;

            if (ConvoySliderObj != null) ConvoySliderObj.SetActive(true);
        }
    }

    protected void OnEnemyHit()
    {
        float newValue = 0;
        int livings = 0;
        for (int i = 0; i < _enemysHealth.Count; i++)
        {
            Health enemyHealth = _enemysHealth[i];

            // Destroyed Unity objects compare equal to null, so they drop out of both the sum and
            // the count. Fractions 0.5 and 1.0 give a fill of 0.75.
            if (enemyHealth != null)
            {
                livings++;
                newValue += enemyHealth.CurrentHealth / enemyHealth.StartHealth;
            }
        }
        ConvoySlider.fillAmount = newValue / livings;
    }

    
}
