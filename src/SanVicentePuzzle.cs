using UnityEngine;
using System.Collections.Generic;

namespace CyveRo
{
    /// <summary>
    /// A placement puzzle: the player picks a kid, then a slot; the slot takes the kid's sprite and
    /// the kid is hidden.
    /// </summary>
    public class SanVicentePuzzle : Puzzle 
    {
        [System.Serializable]
        public struct SanVicenteObject
        {
            public GameObject Object;
            public Sprite OffSprite, OnSprite;
        }

        [System.Serializable]
        public struct SanVicenteInfo
        {
            public List<SanVicenteObject> Kids;
            public List<GameObject> Possibilities;
            public List<SpriteRenderer> Correction;
            public List<string> Solution;
        }

        public SanVicenteInfo Info;
        /// <summary>
        /// A null Object here means no kid is waiting to be placed.
        /// </summary>
        SanVicenteObject lastKid;

        public SanVicentePuzzle() : base()
        {

        }

        /*
         * Si inicia el puzzle
         */
        public override void Start()
        {
            base.Start();
        }

        /*
         * Valida que todas las opciones seleccionadas sean correctas
         */
        public override void CheckAnswer()
        {
            base.CheckAnswer();

            bool validation = true;
            for (int i = 0; i < Info.Correction.Count; i++)
            {
                // A slot fails if it holds a sprite whose name differs from the solution at the
                // same index, or if it is empty.
                if (Info.Correction[i].sprite && Info.Correction[i].sprite.name != Info.Solution[i])
                    validation = false;
                else if (!Info.Correction[i].sprite)
                    validation = false;
            }

            ShowDialogue(validation ? 0 : 1);
        }

        /*
         * Selecciona y desselecciona la imagen seleccionada por el usuario
         */
        public override void SelectObject(Collider2D go)
        {
            // Si selecciona la posibilidad y tiene una imagen como target
            if (Info.Possibilities.Contains(go.gameObject) && lastKid.Object )
            {
                // The slot's renderer is shown again because clearing it had hidden it.
                go.gameObject.GetComponent<SpriteRenderer>().enabled = true;
                // The kid is set back to its off sprite before its sprite is copied, so the slot
                // receives the off sprite.
                lastKid.Object.GetComponent<SpriteRenderer>().sprite = lastKid.OffSprite;

                foreach (SpriteRenderer render in Info.Correction)
                {
                    // Busca el sprite de la solución del usuario que se quiere cambiar
                    if (render.name == go.name)
                    {
                        //Si la solución tiene  una imagen asignada
                        if (render.sprite)
                        {
                            //Busca la imagen que movera a su lugar de origen
                            foreach (SanVicenteObject k in Info.Kids)
                                if(k.Object.name == render.sprite.name)
                                {
                                    k.Object.SetActive(true);
                                    break;
                                }
                        }
                        // cambia la target por la posibilidad seleccionado en la solucion del usuario
                        render.sprite = lastKid.Object.GetComponent<SpriteRenderer>().sprite;
                        break;
                    }
                }
                //desactiva la imagen del sprite
                lastKid.Object.SetActive(false);
                // borra la imagen de la posibilidad seleccionada
                lastKid.Object = null;
            }
            // Si selecciona la posibilidad y no tiene una imagen como target
            else if (Info.Possibilities.Contains(go.gameObject) && !lastKid.Object)
            {
                // Clicking a slot with no kid pending clears it and hides its renderer.
                go.gameObject.GetComponent<SpriteRenderer>().enabled = false;

                foreach (SpriteRenderer render in Info.Correction)
                {
                    // Busca el sprite de la solución del usuario que se quiere cambiar
                    if (render.name == go.name)
                    {
                        //Si la solución tiene asiganda una imagen
                        if (render.sprite)
                        {
                            //Busca la imagen que movera a su lugar de origen
                            foreach (SanVicenteObject s in Info.Kids)
                                if (s.Object.name == render.sprite.name)
                                {
                                    s.Object.SetActive(true);
                                    // The slot is given a new empty sprite instead of null, so the
                                    // kid lookup above can still read its name.
                                    render.sprite = new Sprite();
                                    break;
                                }
                        }
                        break;
                    }
                }
            }
            // Si selecciona la imagen y ningún target de posibilidad
            else if (!Info.Possibilities.Contains(go.gameObject))
            {
                // Selecting a kid turns every other kid off, so only one is highlighted and
                // pending.
                foreach (SanVicenteObject kid in Info.Kids)
                {
                    // busca la imagen seleccionada por el usuario
                    if (kid.Object == go.gameObject)
                    {
                        kid.Object.GetComponent<SpriteRenderer>().sprite = kid.OnSprite;
                        lastKid = kid;
                    }
                    // si no es la imagen seleccionada se la deselecionas
                    else
                    {
                        kid.Object.GetComponent<SpriteRenderer>().sprite = kid.OffSprite;
                    }
                }
            }
        }
    }
}
