/*
 * Configures a character that registers no animations and only sets its ID, default bubble
 * position, bubble anchor points and scale.
 */
using RaltaVan.SeldevexObject;

public class LS80Oboe : CharacterObject
{
    public LS80Oboe()
    {

    }

    void Awake()
    {
        Setup();
    }

    public void Setup()
    {
        this.objectID = "CH_120";
        this.DefaultBubblePos = 2;
        this.BubbleAnchorPointL = new UnityEngine.Vector2(650, -280);
        this.BubbleAnchorPointR = new UnityEngine.Vector2(750, -280);
        this.ActScale = 1.0f;
    }
}
