using UnityEngine;

/// <summary>
/// Shadow blob under an object; DetailShow keeps a reference to it.
/// </summary>
public class Ombre : MonoBehaviour {
}
