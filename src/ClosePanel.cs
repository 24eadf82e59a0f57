/*
 * Hides its own object 1.2 seconds after each activation. Disabling it earlier stops the pending
 * coroutine with it.
 */
using UnityEngine;
using System.Collections;

public class ClosePanel : MonoBehaviour
{
    private void OnEnable()
    {
        StartCoroutine(Rest());
    }

    private IEnumerator Rest()
    {
        yield return new WaitForSeconds(1.2f);
        gameObject.SetActive(false);
    }
}
