/*
 * Spawns falling rocks on a timer whose gap shrinks over time. GameStart creates one randomized
 * rock, waits a random gap taken from interval, then starts a new copy of itself. Start replaces
 * interval every 10 seconds from scene load, so the spawn rate depends on time since the scene
 * loaded, not on when the game began.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Generater : MonoBehaviour
{
    [SerializeField] private GameObject Rock;
    [SerializeField] private float[] interval;
   
    public IEnumerator GameStart()
    {
        GameObject rock = Instantiate(Rock, new Vector3(UnityEngine.Random.Range(8.5f, -8.5f), 15, 0), Quaternion.identity);
        // The random scale from 0.3 to 1.5 also sets the mass: a size of 0.4 gives a mass of 2.
        float size = 1 * UnityEngine.Random.Range(0.3f, 1.5f);
        rock.transform.localScale = new Vector3(size, size, 1);
        rock.GetComponent<Rigidbody>().drag = UnityEngine.Random.Range(1, 10f);
        rock.GetComponent<Rigidbody>().mass = size * 5f;
        rock.GetComponent<MeshRenderer>().material.color += new Color(UnityEngine.Random.Range(0.05f, -0.05f), UnityEngine.Random.Range(0.05f, -0.05f), UnityEngine.Random.Range(0.05f, -0.05f));
        // interval is read again at each wait, so a newer array from Start takes effect on the
        // next rock.
        yield return new WaitForSeconds(UnityEngine.Random.Range(interval[0], interval[1]));
        StartCoroutine("GameStart");
    }
    IEnumerator Start()
    {
        interval = new float[2] { 3, 6 };
        yield return new WaitForSeconds(10);
        interval = new float[2] { 2, 5 };
        yield return new WaitForSeconds(10);
        interval = new float[2] { 1.5f, 4.5f };
        yield return new WaitForSeconds(10);
        interval = new float[2] { 1, 4 };
        yield return new WaitForSeconds(10);
        interval = new float[2] { 0.5f, 3 };
        yield return new WaitForSeconds(10);
        interval = new float[2] { 0.3f, 1 };
    }

    void Update()
    {
    }
}
