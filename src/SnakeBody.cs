/*
 * Empty MonoBehaviour whose constructor, Start and Update do nothing.
 */
using UnityEngine;

/// <summary>
/// 蛇身表现
/// </summary>
public class SnakeBody : MonoBehaviour
{

    public SnakeBody()
    {
    }

    private void Start()
    {
    }

    private void Update()
    {

    }

}
