// Stand-in for Bones2D (the skeletal animation plug-in): an Armature holds the Animator whose states
// the game's characters cross-fade to; here CrossFade only records the state.
using UnityEngine;

namespace Bones2D
{
    public class Armature : MonoBehaviour
    {
        public Animator animator
        {
            get { return GetComponent<Animator>(); }
        }
    }
}
