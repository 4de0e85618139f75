/*
 * Waits for Space while the player is flagged dead and no game has started. It then clears that
 * flag, starts rock spawning once and slides the menu off-screen.
 */
using UnityEngine;

public class GameSystem : MonoBehaviour
{
    [SerializeField] private Generater generator;
    [SerializeField] private Player player;
    [SerializeField] private GameObject menu;

    private bool gamestart;
    private float score;

    void Start()
    {
        
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space) && player.isDead == true && gamestart == false)
        {
            player.isDead = false;
            generator.StartCoroutine("GameStart");
            gamestart = true;
        }

        if (gamestart == true)
        {
            // Each frame the menu moves 10% of its remaining distance toward y 500, so the slide
            // speed depends on frame rate.
            menu.GetComponent<RectTransform>().anchoredPosition = Vector3.Lerp(menu.GetComponent<RectTransform>().anchoredPosition, new Vector3(0, 500, 0), 0.1f);
        }
    }
}
