/*
 * Picks a background sprite at wake and, if enabled, makes the object follow the camera at a
 * fraction of its movement. Awake uses SpriteIndexSelected when it is a valid index and a random
 * sprite otherwise. A coroutine started in Start then sets the position every frame from the
 * camera position divided by Divider.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BackGround : MonoBehaviour
{
    [SerializeField] private SpriteRenderer   SpriteBackGround = null;
    [SerializeField] private Sprite[]         Sprites          = null;
    [SerializeField] private bool             EnabledUpdate    = true;

    [SerializeField] private bool                           IsSprite            = true;
    [SerializeField] private int                            SpriteIndexSelected = -1;

    [SerializeField] private float                          Divider             = 2F;

    private         void    Awake                   ()
    {
        if(Sprites.Length == 0 || SpriteBackGround == null) return;

        // The default of -1 and any other out-of-range index fall through to a random pick.
        if(SpriteIndexSelected >= 0 && SpriteIndexSelected < Sprites.Length)
        {
            SpriteBackGround.sprite     = Sprites[SpriteIndexSelected];
        }
        else
        {
            // The integer Random.Range excludes its maximum, so index is always between 0 and
            // Length-1.
            int index = Random.Range(0,Sprites.Length);
            SpriteBackGround.sprite     = Sprites[index];
        }
    }
    private         void    Start                   ()
    {
        if(EnabledUpdate) StartCoroutine(CustomUpdate());
    }
    private         IEnumerator    CustomUpdate           ()
    {
        while(true)
        {
            // With Divider 2 and the camera at (10, 4), the background goes to (5, 2), so it moves
            // at half the camera's speed.
            Vector3 newPos  = CameraController.Instance.transform.position / Divider;
            // The background keeps its own depth and does not take the camera's z.
            newPos.z        = transform.position.z;
            transform.position = newPos;
            yield return null;
        }
    }

    private         void    OnDestroy               ()
    {
        StopAllCoroutines();
    }
}
