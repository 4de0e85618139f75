/*
 * Drives the player ship, its death and the end-of-run effects. While alive, Update applies thrust
 * and rotation and counts the score each frame. It also eases the camera, music, score text and a
 * black overlay toward their alive or dead targets. Leaving the play box or touching a Rock starts
 * Dead, which slows time, hides the model, fades to black and reloads the scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Player : MonoBehaviour
{
    [SerializeField] private ParticleSystem particleSystem;
    [SerializeField] private Rigidbody rb;
    [SerializeField] private float speed;
    [SerializeField] private float score;
    public bool isDead;
    private bool isOver;

    [SerializeField] private GameObject explosion;
    [SerializeField] private GameObject mitame;

    [SerializeField] Camera camera;
    [SerializeField] AudioSource audio;
    [SerializeField] AudioSource bgm;
    [SerializeField] Image black;
    [SerializeField] Text scoreText;
    void Start()
    {
        // Time.timeScale persists across scene loads, so it is reset here after Dead left it at
        // 0.3. fixedDeltaTime scales with it so physics steps stay matched to game time.
        Time.timeScale = 1;
        Time.fixedDeltaTime = 0.02f * Time.timeScale;
    }
    void Update()
    {
        if (Input.GetKey(KeyCode.Space) && isDead == false)
        {
            rb.AddForce(speed * transform.right);
            if (particleSystem.isPlaying == false)
            {
                particleSystem.Play();
            }
        }
        else if (particleSystem.isPlaying == true)
        {
            particleSystem.Stop();
        }
        float rotate = Input.GetAxis("Horizontal");

        if (isDead == false)
        {
            transform.Rotate(0, 0, -rotate * 3);
            camera.orthographicSize = Mathf.Lerp(camera.orthographicSize, 5, 0.1f);
            bgm.volume = Mathf.Lerp(bgm.volume, 1, 0.1f);
            // The score counts frames survived, so it grows faster at higher frame rates.
            score += 1;
            scoreText.color = Color.Lerp(scoreText.color, new Color(1, 1, 1, 0.8f), 0.1f);
            scoreText.text = score.ToString();
        }
        else
        {
            camera.orthographicSize = Mathf.Lerp(camera.orthographicSize, 2, 0.1f);
            camera.transform.position = Vector3.Lerp(camera.transform.position, new Vector3(transform.position.x, transform.position.y, -10), 0.1f);
            bgm.volume = Mathf.Lerp(bgm.volume, 0, 0.1f);
            scoreText.color = Color.Lerp(scoreText.color, new Color(1, 1, 1, 0f), 0.1f);

        }

        if (isOver == true)
        {
            black.color = Color.Lerp(black.color, Color.black, 0.1f);
        }
        else
        {
            black.color = Color.Lerp(black.color, new Color(0, 0, 0, 0), 0.1f);
        }

        // Leaving the box x in ±11, y in ±6 kills the player.
        if (transform.position.x >= 11 || transform.position.x <= -11 || transform.position.y <= -6 || transform.position.y >= 6)
        {
            // This check runs every frame while the ship is outside the box. The isDead guard in
            // Dead lets only the first run continue.
            StartCoroutine("Dead");
        }

        if (Input.GetKey(KeyCode.Q) && isDead == true)
        {
            Application.Quit();
            Debug.Log("ゲームを終了しました");
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "Rock")
        {
            StartCoroutine("Dead");
        }
    }
    IEnumerator Dead()
    {
        if (isDead == true) yield break;
        isDead = true;
        Time.timeScale = 0.3f;
        Time.fixedDeltaTime = 0.02f * Time.timeScale;
        audio.Play();
        // WaitForSeconds uses scaled time, so at a scale of 0.3 each 0.5 s wait lasts about 1.7
        // real seconds.
        yield return new WaitForSeconds(0.5f);
        Instantiate(explosion, transform.position, Quaternion.identity);
        mitame.SetActive(false);
        yield return new WaitForSeconds(0.5f);
        isOver = true;
        yield return new WaitForSeconds(0.5f);
        // Reloading the scene runs Start again, which restores normal time scale.
        UnityEngine.SceneManagement.SceneManager.LoadScene("SampleScene");
    }
}
