/*
 * Unity component that holds two UI Text references, assigned in the Inspector.
 */
using UnityEngine;
using UnityEngine.UI;


public class DataTest : MonoBehaviour
{
    [SerializeField]
    private Text _textBox;
    [SerializeField]
    private Text _textBoxWriteResult;
    private void Start()
    {
    }


}
