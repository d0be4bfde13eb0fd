using UnityEngine;

public class StubUnit : MonoBehaviour
{
}
