using UnityEngine;

/// <summary>
/// Start and Update have empty bodies, so this component has no runtime effect.
/// </summary>
public class CharacterSelectView : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
