using UnityEngine;

public class FollowPlayer : MonoBehaviour
{
    public Transform Player;
    public Vector3 Offset;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Runs after Update movement, so the follow uses this frame's player position.
    /// </summary>
    private void LateUpdate()
    {
        transform.position = Player.position + Offset;
    }
}
