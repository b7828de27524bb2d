/*
 * Declares a MonoBehaviour with no fields or methods.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Colors : MonoBehaviour
{
}
