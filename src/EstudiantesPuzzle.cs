/*
 * Runs a pick-the-right-images puzzle. A tap toggles an object between its off and on sprite. The
 * answer is correct only when every target object shows its on sprite and every non-target shows
 * its off sprite. A correct answer flips the active state of the post objects and shows dialogue
 * 0. A wrong answer shows dialogue 1, and through the base class that also sets every object back
 * to its off sprite.
 */
using UnityEngine;
using System.Collections.Generic;

namespace CyveRo
{
    public class EstudiantesPuzzle : Puzzle 
    {
        [System.Serializable]
        public struct EstudiantesObjectInfo
        {
            public GameObject Object;
            public Sprite OffSprite, OnSprite;
            /// <summary>
            /// Marks whether this object must be switched on for a correct answer.
            /// </summary>
            public bool IsTarget;
        }

        [System.Serializable]
        public struct EstudiantesInfo
        {
            public List<EstudiantesObjectInfo> Objects;
            /// <summary>
            /// Objects whose active state is flipped once the answer is correct, so a correct
            /// answer can reveal some and hide others.
            /// </summary>
            public List<GameObject> PostObjects;

        }

        public EstudiantesInfo Info;

        public EstudiantesPuzzle() : base() {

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

            // The check starts as true, and any single mismatch sets it to false, so it passes
            // only if every object agrees with its IsTarget.
            bool validation = true;
            foreach (EstudiantesObjectInfo i in Info.Objects)
            {
                //verifica que todas las opciones seleccionadas son correctas
                if (i.Object.GetComponent<SpriteRenderer>().sprite == i.OffSprite && i.IsTarget)
                    validation = false;
                //resuelve error de elegir lo que no significa
                if (i.Object.GetComponent<SpriteRenderer>().sprite == i.OnSprite && !i.IsTarget)
                    validation = false;
            }

            if (validation)
                foreach (GameObject go in Info.PostObjects)
                {
                    //muestra las opsciones correctorectas
                    go.SetActive(!go.activeSelf);
                }

            // Index 0 is the correct dialogue and index 1 the incorrect one, which also resets the
            // puzzle.
            ShowDialogue(validation ? 0 : 1);
        }

        /*
         * Selecciona y desselecciona la imagen seleccionada por el usuario
         */
        public override void SelectObject(Collider2D go)
        {
            for (int i = 0; i < Info.Objects.Count; i++)
            {
                EstudiantesObjectInfo study = Info.Objects[i];
                // Matches by name rather than by reference, so only the first object with the
                // tapped name is toggled.
                if (go.gameObject.name == study.Object.name)
                {
                    SpriteRenderer spriteRender = go.GetComponent<SpriteRenderer>();
                    // Any sprite other than OffSprite, including OnSprite, becomes OffSprite, and
                    // OffSprite becomes OnSprite.
                    spriteRender.sprite = spriteRender.sprite == study.OffSprite ? study.OnSprite : study.OffSprite;
                    break;
                }
            }
        }

        /*
         * Reinicia la imagen seleccionada por cada objeto
         */
        public override void ResetPuzzle()
        {
            for (int i = 0; i < Info.Objects.Count; i++)
            {
                // Sets every object to its off sprite, which counts as "not chosen" in
                // CheckAnswer.
                Info.Objects[i].Object.GetComponent<SpriteRenderer>().sprite = Info.Objects[i].OffSprite;
            }
        }
    }
}
