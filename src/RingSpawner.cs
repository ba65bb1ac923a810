/*
 * Builds a chain of num rings at Start, beginning at this object and placing each ring at a random
 * offset from the previous one. Creator keeps drawing offsets until both the straight path and a
 * radius-10 sphere sweep are clear. It then instantiates the ring, parents it here and makes it
 * the origin for the next ring.
 */
using System.Collections.Generic;
using UnityEngine;

public class RingSpawner : MonoBehaviour {

    public Transform start;
    public Transform current;
    public float num;
    public float Generationangle;
    public int maxlength;
    public int minlength;
    Vector3 randirection;
    Vector3 direction;
    public GameObject mesh;
    public List<GameObject> rings;
    RaycastHit hit;
    float ogr;
	// Use this for initialization
	void Start () {
        // A fixed seed makes the ring layout the same on every run.
        Random.seed = 783129467;
        start = this.transform;
        ogr = -maxlength;
        current = start;
        for (int i = 0; i < num; i++)
        {
            Creator(i);
        }
    }
    void Creator(int i)
    {
        while (true)
        {
            randirection = new Vector3(
                Random.Range(-maxlength, maxlength),
                Random.Range(ogr, maxlength),
                Random.Range(-maxlength, maxlength));
            // Any hit rejects the offset. A ray that hits water raises the lowest vertical offset
            // to maxlength/2 for later tries, for example 25 when maxlength is 50.
            if (Physics.Raycast(current.position, randirection, out hit, randirection.magnitude))
            {
                if (hit.collider.CompareTag("water"))
                {
                    ogr = maxlength/2;
                }
                continue;
            }
            if (Physics.SphereCast(current.position, 10, randirection, out hit, randirection.magnitude))
            {
                continue;
            }
            break;
        }

        GameObject ring = Instantiate(mesh, current.position + randirection, Quaternion.identity);
        // Each ring faces the ring placed before it.
        ring.transform.LookAt(current);
        ring.tag = "ring";
        ring.name = "Ring" + i;
        ring.transform.parent = this.transform;
        rings.Add(ring);
        current = rings[rings.Count - 1].transform;
        randirection = Vector3.zero;
        direction = Vector3.zero;
        // The vertical floor returns to -maxlength so the next ring may go downward again.
        ogr = -maxlength;
    }
    // Update is called once per frame
    void Update () {
		
	}
}
