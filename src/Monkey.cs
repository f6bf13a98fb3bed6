using UnityEngine;

/// <summary>
/// Holds references shared by the monkey's state components.
/// </summary>
public class Monkey : PostmanAnimal
{
    public Animator modelAnimator;
    public LookObject lookObjectHead;
    public LookObject lookObjectBody;

    // Use this for initialization
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
