using UnityEngine;
using System.Collections.Generic;

namespace CyveRo
{
    /// <summary>
    /// An ingredient placement puzzle checked slot by slot: green for right, yellow for an answer
    /// that belongs in another slot, red otherwise.
    /// </summary>
    public class SenoritasPuzzle : Puzzle
    {
        [System.Serializable]
        public struct SenoritasInfo
        {
            public List<GameObject> Ingredients;
            public List<GameObject> Possibilities;
            public List<SpriteRenderer> Correction;
            public List<Sprite> PossibilitiesSprites;
            public List<Sprite> CorrectionSprites;
            /// <summary>
            /// Solution, Correction and Possibilities are indexed together and must be the same
            /// length.
            /// </summary>
            public List<string> Solution;
        }

        public SenoritasInfo Info;
        GameObject lastIngredient;

        public SenoritasPuzzle() : base()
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
            for (int i = 0; i < Info.Possibilities.Count; i++)
            {
                GameObject go = Info.Possibilities[i];

                // si lo seleccionado es igual al solution, coloca la imagen correcta(verde)
                if (go.GetComponent<SpriteRenderer>().sprite.name == Info.Solution[i])
                    Info.Correction[i].sprite = Info.CorrectionSprites[0];
                else
                {
                    // si lo seleccionaod se encuentra dentro de las otras posibilidades buenas, coloca imagen de advertencia(amarilla)
                    if (FindInSolution(i, go.GetComponent<SpriteRenderer>().sprite.name))
                    {
                        // CorrectionSprites is read as 0 green, 1 red, 2 yellow.
                        Info.Correction[i].sprite = Info.CorrectionSprites[2];
                        validation = false;
                    }
                    // si la respuesta equivocada, coloca imagen de incorrecto(roja)
                    else
                    {
                        Info.Correction[i].sprite = Info.CorrectionSprites[1];
                        validation = false;
                    }
                }
            }

            ShowDialogue(validation ? 0 : 1);

        }

        /*
         * Selecciona y desselecciona la imagen seleccionada por el usuario
         */
        public override void SelectObject(Collider2D col)
        {
           // Si selecciona la posibilidad y tiene ya una imagen selecionada
            if (Info.Possibilities.Contains(col.gameObject) && lastIngredient)
            {
                // Slot sprites are named "sel_" plus the ingredient sprite name, e.g. sprite "egg"
                // gives "sel_egg".
                string possibility = "sel_" + lastIngredient.GetComponent<SpriteRenderer>().sprite.name;
                foreach (Sprite s in Info.PossibilitiesSprites)
                {
                    if (s.name == possibility)
                    {
                        SpriteRenderer slot = col.GetComponent<SpriteRenderer>();
                        // si la posibilidad tiene una imagen seleccionada
                        if (slot.sprite.name != "none")
                        {
                            // The text after the first underscore is taken as the ingredient
                            // object name, so ingredient names must contain no underscore.
                            string sp = slot.sprite.name.Split('_')[1];
                            foreach (GameObject g in Info.Ingredients)
                            {
                                if (g.name == sp)
                                {
                                    g.SetActive(true);
                                    break;
                                }
                            }
                        }
                        slot.sprite = s;
                        break;
                    }
                }
                // The ingredient is hidden only after placement, and it is hidden even if no
                // matching slot sprite was found.
                lastIngredient.SetActive(false);
                lastIngredient = null;
            }
            // Si selecciona la posibilidad y no tiene ya una imagen selecionada
            else if (Info.Possibilities.Contains(col.gameObject) && !lastIngredient)
            {
                foreach (GameObject gameObject in Info.Possibilities)
                {
                    SpriteRenderer slot = gameObject.GetComponent<SpriteRenderer>();
                    // busca un posibilidad con una imagen seleccionada
                    if (slot.sprite.name != "none" && slot.sprite.name == col.GetComponent<SpriteRenderer>().sprite.name)
                    {
                        string sp = slot.sprite.name.Split('_')[1];
                        foreach (GameObject g in Info.Ingredients)
                        {
                            if (g.name == sp)
                            {
                                g.SetActive(true);
                                break;
                            }
                        }

                        // Index 7 of PossibilitiesSprites must be the empty slot sprite, named
                        // "none".
                        slot.sprite = Info.PossibilitiesSprites[7];
                        break;
                    }
                }
            }
            // si selecciona la imagen y ninguna posibilidad
            else if(!Info.Possibilities.Contains(col.gameObject))
            {
                // Any click outside the slots becomes the pending ingredient, replacing the
                // previous one.
                lastIngredient = col.gameObject;
            }
        }

        /*
         * Comprueba que existe en la solucion de las otras posibilidades
         */
        bool FindInSolution(int position, string nameSprite)
        {
            for(int i = 0; i < Info.Possibilities.Count; i++)
            {
                // Its own position is skipped, since an exact match was already checked by the
                // caller.
                if(i != position)
                {
                    if (Info.Solution[i] == nameSprite)
                        return true;
                }
            }

            return false;
        }
    }
}
