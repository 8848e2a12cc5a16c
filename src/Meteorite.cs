/*
 * Plays the meteor's sounds, removes the meteor, and deals damage by tag on trigger contact: 1 to
 * the player, 7 to an enemy and 10 to a boss.
 */
using UnityEngine;

public class Meteorite : MonoBehaviour
{

    public AudioSource audioSource;
    public AudioClip meteorSFX;
    public AudioClip meteorFallSFX;

    private void MeteorFall()
    {
        audioSource.PlayOneShot(meteorFallSFX);
    }

    private void ExplodeSFX()
    {
        audioSource.PlayOneShot(meteorSFX);
    }

    private void DestroyMeteor()
    {
        Destroy(gameObject);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // The tag checks are separate, and each expects its health component on the tagged object.
        if (other.gameObject.tag == "Player")
        {
            other.GetComponent<PlayerHealth>().TakeDamage(1);
        }
        if (other.gameObject.tag == "Enemy")
        {
            other.GetComponent<EnemyHealth>().TakeDamage(7);
        }
        if (other.gameObject.tag == "Boss")
        {
            other.GetComponent<BossEnemy>().TakeDamage(10);
        }
    }
}
