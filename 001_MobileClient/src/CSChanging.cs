using UnityEngine;

/// <summary>
/// Runs in the editor too, so OutputString updates while InputString is edited.
/// </summary>
[ExecuteInEditMode]
public class CSChanging : MonoBehaviour
{

    public string InputString;
    public string OutputString;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Each carriage return becomes a comma.
        OutputString = InputString.Replace("\r", ",");
    }
}
