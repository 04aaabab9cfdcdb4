/*
 * Tints its object red while the player's beinghitTimer is running and white otherwise. It either
 * sets the renderer's material colour directly or, with NGUI set, starts a 0.1 s TweenColor, which
 * is restarted every frame.
 */
using UnityEngine;

public class DamageFlash : MonoBehaviour
{
    public CharacterMovement mPlayer;

    public bool NGUI;

	// Use this for initialization
	void Start ()
	    {}
	
	// Update is called once per frame
	void Update ()
    {
        if (mPlayer.beinghitTimer > 0)
        {
            if (!NGUI)
                gameObject.renderer.material.color = new Color(1, 0, 0);
            else
            {
                TweenColor.Begin(gameObject, .1f, new Color(1,0,0));
            }
        }
        else
        {
            if (!NGUI)
                gameObject.renderer.material.color = new Color(1, 1, 1);
            else
            {
                TweenColor.Begin(gameObject, .1f, new Color(1, 1, 1));
            }
        }
	}
}
