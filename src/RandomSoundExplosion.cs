/*
 * Plays one of four clips, chosen with Random.Range(1,5), on the first Update only. The once flag
 * keeps later frames silent.
 */
using UnityEngine;

public class RandomSoundExplosion : MonoBehaviour 
{
	public AudioSource sound01;
	public AudioSource sound02;
	public AudioSource sound03;
	public AudioSource sound04;

	bool once = false;

	void Start () {
	
	}
	
	void Update () 
	{
		if(!once)
		{
			int irands = Random.Range(1,5);
			if(irands == 1)
			{
				sound01.Play();
			}
			else if(irands == 2)
			{
				sound02.Play();
			}
			else if(irands == 3)
			{
				sound03.Play();
			}
			else if(irands == 4)
			{
				sound04.Play();
			}
			once = true;
		}
	}
}
