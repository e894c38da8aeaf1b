/*
 * Destroys its parent object, and itself with it, one second after Start.
 */
using UnityEngine;

public class LocalScoreTextScript : MonoBehaviour
{
    
    void Start()
    {        
       Invoke("Remove",1f);
    }
    
    
    void Update()
    {        
    }
    
        void Remove(){


            Destroy(transform.parent.gameObject);


        }
    
}
