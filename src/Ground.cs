/*
 * Damages a plane's wings when a wing collider enters this trigger while
 * awakeinst.Instance.onground is false. Each left or right hit lowers that wing's health, hides
 * wing parts on the parent airPlaneController at two thresholds and updates the matching bar, and
 * the round ends through awakeinst once either wing reaches zero.
 */
using UnityEngine;

public class Ground : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
	
    }

    void OnTriggerEnter(Collider coll)
    {
        if (!awakeinst.Instance.onground)
        {
            if (coll.CompareTag("left"))
            {

                // Damage is ten times the parent body's speed, so a wing hitting at 4 units per
                // second loses 40 health.
                awakeinst.Instance.hpleftwing -= coll.GetComponentInParent<Rigidbody>().velocity.magnitude * 10;
                // Below 70 the first part is hidden; below 30 the second part is hidden as well.
                if (awakeinst.Instance.hpleftwing < 70)
                {
                    coll.GetComponentInParent<airPlaneController>().left[0].SetActive(false);
                    if (awakeinst.Instance.hpleftwing < 30)
                    {
                        coll.GetComponentInParent<airPlaneController>().left[1].SetActive(false);
                    }
                }

                // The bar fill is health divided by 100, so 45 health shows as 0.45.
                awakeinst.Instance.hpleftwingBar.fillAmount = awakeinst.Instance.hpleftwing / 100;
            }
            if (coll.CompareTag("right"))
            {

                awakeinst.Instance.hprightwing -= coll.GetComponentInParent<Rigidbody>().velocity.magnitude * 10;
                if (awakeinst.Instance.hprightwing < 70)
                {
                    coll.GetComponentInParent<airPlaneController>().right[0].SetActive(false);
                    if (awakeinst.Instance.hprightwing < 30)
                    {
                        coll.GetComponentInParent<airPlaneController>().right[1].SetActive(false);
                    }
                }

                awakeinst.Instance.hprightwingBar.fillAmount = awakeinst.Instance.hprightwing / 100;
            }


            // This is checked after both wing updates, so either wing at zero or below ends the
            // round.
            if (awakeinst.Instance.hpleftwing <= 0 || awakeinst.Instance.hprightwing <= 0)
            {
				awakeinst.Instance._Pause(0);
				awakeinst.Instance.Lose("Broke wings", false);

			}
        }
    }

}
