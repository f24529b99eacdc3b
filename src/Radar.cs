/*
 * Base minimap that keeps a list of blips, each pairing a world transform with a UI image. Once
 * initialized, it repositions every blip on each FixedUpdate relative to the player on the XZ
 * plane. Subclasses add and remove blips through SetEntitiy and RemoveEntity and can override
 * where the radar's rotation comes from. Blips whose target has been destroyed are removed during
 * the update.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class Radar : MonoBehaviour
{
    public RectTransform thisRadar;
    public float Zoom = 1f;

    protected Transform player;
    protected float Radius;
    protected List<Blip> Blips = new List<Blip>();
    private bool initialized;

    protected virtual void Initialize()
    {
        SetRadar();
        initialized = true;
    }

    public void SetRadar()
    {
        // Radius comes out as two thirds of the radar's width: a width of 300 gives a Radius of
        // 200.
        Radius = thisRadar.sizeDelta.x / 1.5f;
    }

    public void ResetRadar()
    {
        foreach (Blip blip in Blips)
            Destroy(blip.image);
        Blips.Clear();
    }

    [Serializable]
    public partial class Blip
    {
        public Transform target;
        public Image image;
    }

    protected void SetEntitiy(Transform enemy, Image blipPrefab)
    {
        Blip blip = new Blip();
        blip.target = enemy;
        blip.image = Instantiate<Image>(blipPrefab, blipPrefab.transform.parent);
        blip.image.gameObject.SetActive(true);
        ResetBlip(blip);
        Blips.Add(blip);
    }

    protected void RemoveEntity(Transform enemy)
    {
        Blip blip = Blips.Find(x => x.target == enemy);

        if (blip != null)
        {
            Blips.Remove(blip);
            Destroy(blip.image);
        }
    }

    private void RemoveEntity(Blip blip)
    {
        Blips.Remove(blip);
        Destroy(blip.image);
    }

    public void ResetBlip(Blip blip)
    {
        blip.image.color = Color.white;
    }

    void FixedUpdate()
    {
        if (!initialized)
            return;

        UpdateRadar();
    }

    public void UpdateRadar()
    {
        thisRadar.transform.localEulerAngles = new Vector3(0, 0, GetPlayerRotation());

        for (int i = 0; i < Blips.Count; i++)
        {
            Blip blip = Blips[i];
            if (blip.target == null)
            {
                RemoveEntity(blip);
                continue;
            }

            // Counter-rotates the icon by the target's world yaw so the icon shows the target's
            // heading.
            blip.image.transform.localEulerAngles = new Vector3(0,0, -blip.target.eulerAngles.y);

            Vector2 playerPosition = new Vector2(player.position.x, player.position.z);

            Vector2 target = new Vector2(blip.target.position.x, blip.target.position.z);

            Vector3 blipLocalPos = target - playerPosition;

            float distance = blipLocalPos.magnitude / Zoom;

            blipLocalPos.Normalize();

            // Blips are clamped to two thirds of Radius. With Radius 200 and Zoom 1, a target 500
            // units away is drawn about 133 units from the centre, while one 50 units away is
            // drawn at 50.
            blipLocalPos *= distance > ((Radius / 3) * 2) ? (Radius / 3) * 2 : distance;

            blip.image.transform.localPosition = blipLocalPos;
        }
    }

    protected virtual float GetPlayerRotation()
    {
        return player.localEulerAngles.y;
    }
}
