/*
 * Empty MonoBehaviour whose constructor, Start and Update do nothing.
 */
using UnityEngine;

/// <summary>
/// 蛇头
/// </summary>
public class SnakeHead : MonoBehaviour
{
    public SnakeHead()
    {
    }

    private void Start()
    {

    }

    private void Update()
    {

    }

}
