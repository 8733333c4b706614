using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SelfDestroyer : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(SelfDestroy());
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    IEnumerator SelfDestroy()
    {
        yield return new WaitForSeconds(7f);
        Destroy(gameObject);
        yield return 0;
    }
}
