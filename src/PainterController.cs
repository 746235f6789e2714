/*
 * Sets up a painter character. prepare stores the given type, asks Var for the environment paint
 * type and its colour, and tints this mesh and the paint particles with that colour. It then
 * instantiates the matching character prefab from Resources as a child and passes the paint type
 * on to that prefab's CharacterColorController.
 */
using UnityEngine;

public class PainterController : MonoBehaviour
{
    public Var.CHARACTER_TYPE charType;
    public Var.WALL_PAINT paintType;
    public ParticleSystem paintParticles;
    public GameObject skinObject;
  
     
    public void prepare(Var.CHARACTER_TYPE type) {
        this.charType = type;
        this.paintType = Var.getEnviromentColor();
        Color painterColor = Var.getPainterColor(paintType);
        // Reading material rather than sharedMaterial gives this renderer its own material
        // instance, so the tint does not change other objects.
        this.GetComponent<MeshRenderer>().material.color = painterColor;
        this.paintParticles.startColor = painterColor;

        if(this.charType == Var.CHARACTER_TYPE.SPONGE) {
            GameObject prefab = Resources.Load("Characters/Character_Sponge") as GameObject;
            this.skinObject = Instantiate(prefab, this.transform);
            // Every branch places the skin at the painter's local origin, tipped 90 degrees about
            // X.
            this.skinObject.transform.localRotation = Quaternion.Euler(90, 0, 0);
            this.skinObject.transform.localPosition = new Vector3(0, 0, 0);
        } else if(this.charType == Var.CHARACTER_TYPE.ROLLER) {
            GameObject prefab = Resources.Load("Characters/Character_Roller") as GameObject;
            this.skinObject = Instantiate(prefab, this.transform);
            this.skinObject.transform.localRotation = Quaternion.Euler(90, 0, 0);
            this.skinObject.transform.localPosition = new Vector3(0, 0, 0);
        } else if(this.charType == Var.CHARACTER_TYPE.BALL) {
            GameObject prefab = Resources.Load("Characters/Character_Ball") as GameObject;
            this.skinObject = Instantiate(prefab, this.transform);
            this.skinObject.transform.localRotation = Quaternion.Euler(90, 0, 0);
            this.skinObject.transform.localPosition = new Vector3(0, 0, 0);
        } else if(this.charType == Var.CHARACTER_TYPE.BUCKED) {
            GameObject prefab = Resources.Load("Characters/Character_Bucked") as GameObject;
            this.skinObject = Instantiate(prefab, this.transform);
            this.skinObject.transform.localRotation = Quaternion.Euler(90, 0, 0);
            this.skinObject.transform.localPosition = new Vector3(0, 0, 0);
        }

        // The type must be one of the four handled above, or skinObject must already be assigned,
        // because this line dereferences skinObject.
        this.skinObject.GetComponent<CharacterColorController>().changeColor(this.paintType);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
