/*
 * Shows the combo counter as "xN" with its title only while the combo is above 3. It plays the
 * Scale animation each time `GameManager` reports a combo increase.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class CombotUpdater : MonoBehaviour
{
	public TextMeshProUGUI textMesh;
	public Image title;
	Animator animator;
    void Start()
    {
        animator = textMesh.GetComponent<Animator>();
   		// `CombotChange` fires only on increases, so resetting the combo to zero plays no
   		// animation.
   		GameManager.Instance.CombotChange += num=> {
   			animator.Play("Scale");
   		};
    }

    void Update()
    {
        int times = GameManager.Instance.CombotTimes;
        if (times > 3) {
        	textMesh.text = string.Format("x{0}", times);
        	title.gameObject.SetActive(true);
        } else {
        	textMesh.text = string.Empty;
        	title.gameObject.SetActive(false);
        }
    }
}
