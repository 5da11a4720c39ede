/*
 * Has no behaviour, since its Start and Update methods are empty.
 */
using UnityEngine;

public class LevelButtonBg : MonoBehaviour
{

    void Start()
    {

    }

    void Update()
    {

    }
}
