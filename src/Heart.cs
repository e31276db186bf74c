/*
 * Collectible heart tied to one character: only that character's tag collects it, which notifies
 * the stage, adds one heart in GameManagement and removes the pickup, while its particle shows
 * only when the sprite is fully opaque.
 */
using UnityEngine;

public class Heart : MonoBehaviour
{
    public Character character;

    [SerializeField] private GameObject particle;
    [SerializeField] private GameObject pickUpFX;
    [SerializeField] private AudioClip pickUpSFX;

    private Stage stage;
    private SpriteRenderer spriteRenderer;

    private void Awake()
    {
        stage = GameObject.FindGameObjectWithTag("Stage").GetComponent<Stage>();
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    private void Update()
    {
        Color color = spriteRenderer.color;

        // Alpha is compared exactly, so any tint below 1 hides the particle.
        if (color.a != 1 && particle.activeInHierarchy)
        {
            particle.SetActive(false);
        }
        else if (color.a == 1 && !particle.activeInHierarchy)
        {
            particle.SetActive(true);
        }
    }

    private void OnTriggerEnter2D(Collider2D collider)
    {
        if ((collider.tag == "FireBoy" && character == Character.FireBoy) || (collider.tag == "WaterGirl" && character == Character.WaterGirl))
        {
            stage.ActiveHeart(character);
            GameManagement.instance.HeartCount = 1;
            Instantiate(pickUpFX, transform.position, Quaternion.identity);
            AudioManagement.instance.PlayOneShot(pickUpSFX);
            Destroy(gameObject);
        }
    }
}
