/*
 * Tears down a destroyed unit. It switches off the ship's control, tread animation, guns, physics
 * and colliders, and bends the turret models out of place. It drops an explosion effect onto the
 * ground below, plays the unit's Death (sinking, stopping), then dissolves the model with a
 * per-object material before destroying it. A death handler such as EnemyHealth.Death calls these
 * pieces in turn, and PlayDeathShaderFx owns the final Destroy. OnDestroy frees the copied
 * material and the unparented explosion instance.
 */
using DG.Tweening;
using UnityEngine;
 

public partial class DestroyFxHealth: Health
{
    public bool DropPickup;
    public AudioSource AudioSource;
    public Material DestroyMaterial;
    public GameObject ExplosionParticlePrefab;
    public LayerMask ExplosionLayerMask;
    public System.Action destroyed;

    private Material _NewDestroyMaterial;
    private ParticleSystem explosionParticle;

    protected virtual void OnEnable()
    {
        // Writes to the shared material, so every object sharing it turns white with zero alpha,
        // not only this one.
        var renderers = GetComponentsInChildren<MeshRenderer>();
        foreach (var mesh in renderers)
            if (mesh != null && mesh.material != null)
                mesh.sharedMaterial.SetColor("_Color", new Color(1, 1, 1, 0));
    }

    /// <summary>
    /// 啟偷毀滅材質球
    /// </summary>
    /// <param name="duration">毀滅動畫持續時間</param>
    /// <param name="endValue"></param>
    protected virtual void PlayDeathShaderFx(float duration, float endValue = 1)
    {
        //毀滅其他行爲
        GetComponent<CharacterShip>().enabled = false;


        var track = GetComponent<TrackMovement>();
        if (track != null)
            track.enabled = false;
        if (AudioSource != null) AudioSource.PlayOneShot(DestroySound);

        // The unit's Death plays first (a ship sinks, a tank stops); the wreck dissolves when it
        // completes.
        var death = GetComponentInChildren<Death>();
        if (death != null)
            death.DoDeath(() => Dissolve(duration, endValue));
        else
            Dissolve(duration, endValue);
    }

    private void Dissolve(float duration, float endValue)
    {
        if (DestroyMaterial != null)
        {
            // A per-object copy lets the random offset and the dissolve tween differ per unit
            // without changing the DestroyMaterial asset; OnDestroy frees this copy.
            _NewDestroyMaterial = new Material(DestroyMaterial);
            SetDestroyedMaterial();
            _NewDestroyMaterial.SetTextureOffset("_MainTex", new Vector2(Random.Range(0f, 1f), Random.Range(0f, 1f)));
                          
            // After a 0.6 s delay, _Dissolve tweens to endValue over duration, and the object is
            // destroyed only when the tween completes; with EnemyHealth's 8 and 1 the wreck lasts
            // about 8.6 s after its Death.
            _NewDestroyMaterial.DOFloat(endValue, "_Dissolve", duration).SetDelay(0.6f).OnComplete(() => Destroy(gameObject));
        }
        else
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// 產生爆炸粒子特效
    /// </summary>
    protected virtual void PlayExplosionParticle()
    {
        // Spawned without a parent, so OnDestroy has to remove it explicitly; if the ground ray
        // misses, it keeps the zero position set here.
        var ex = Instantiate(ExplosionParticlePrefab);
        ex.transform.localPosition = Vector3.zero;
        explosionParticle = ex.GetComponent<ParticleSystem>();
        if (explosionParticle != null)
        {
            RaycastHit hit;
            // The ray starts 5 units above the pivot and runs 20 down, so it finds ground up to 15
            // units below the pivot.
            if (Physics.Raycast(transform.position + new Vector3(0, 5f, 0), Vector3.down, out hit, 20f, ExplosionLayerMask))
            {
                ex.transform.position = hit.point + hit.normal*0.1f;
                // The 0.1 lift keeps the effect off the surface, and the extra 90 degrees about X
                // turns the effect's up axis onto the surface normal.
                ex.transform.rotation = Quaternion.LookRotation(hit.normal) * Quaternion.Euler(90, 0, 0);
            }
            explosionParticle.gameObject.SetActive(true);
            explosionParticle.Play();
        }
    }

    /// <summary>
    /// 鎖住剛體及碰撞體
    /// </summary>
    protected virtual void DisableAllPhysics()
    {
        var rigidBody = GetComponent<Rigidbody>();
        if (rigidBody != null) rigidBody.isKinematic = true;
        var agent = GetComponentInChildren<UnityEngine.AI.NavMeshAgent>();
        if (agent != null) agent.enabled = false;
        var colliders = GetComponentsInChildren<Collider>();
        if (colliders != null)
        {
            foreach (var c in colliders)
                c.enabled = false;
        }
    }

    /// <summary>
    /// 系統破損砲台
    /// </summary>
    protected virtual void DamageTheModel()
    {
        var guns = GetComponents<Fireable>();
        if (guns != null)
        {
            foreach (var fireable in guns)
            {
                fireable.enabled = false;
                foreach (Gun gun in fireable.Guns)
                    if (gun != null)
                    {
                        gun.enabled = false;
                        Transform gunTransform = gun.transform;
                        // The integer overload of Random.Range excludes the top value, so the tilt
                        // is a whole number of degrees from -13 to 12.
                        gunTransform.localEulerAngles += new Vector3(0, 0, Random.Range(-13, 13));
                        // Position is set outright rather than offset: x and z land within 0.1 of
                        // zero and height lands between 1.4 and 1.6 in the parent's space.
                        gun.transform.localPosition = new Vector3(Random.Range(-0.1f, 0.1f), Random.Range(1.4f, 1.6f),
                            Random.Range(-0.1f, 0.1f));
                        if (gun.Barrel != null)
                        {
                            Transform barrelTransform = gun.Barrel.transform;
                            barrelTransform.localEulerAngles += new Vector3(Random.Range(9, 20), Random.Range(-10, 10),
                                Random.Range(-10, 10));
                        }
                    }
            }
        }
    }

    protected virtual void SetDestroyedMaterial()
    {
        var renderers = GetComponentsInChildren<MeshRenderer>();
        // Renderers tagged FakeShadow are hidden instead of dissolved.
        foreach (var mesh in renderers)
            if (mesh.tag != "FakeShadow")
                mesh.sharedMaterial = _NewDestroyMaterial;
            else
                mesh.gameObject.SetActive(false);
    }

    protected virtual void OnDestroy()
    {
        if (_NewDestroyMaterial != null)
            if (Application.isEditor)
                DestroyImmediate(_NewDestroyMaterial);
            else
                Destroy(_NewDestroyMaterial);
        if (explosionParticle != null)
        {
            Destroy(explosionParticle.gameObject);
        }
    }
}
