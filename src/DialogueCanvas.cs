using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace CyveRo
{
    /// <summary>
    /// Clase para el control del canvas de los diálogos
    /// </summary>
    public class DialogueCanvas : MonoBehaviour
    {
        /// <summary>
        /// Panel del diálogo
        /// </summary>
        GameObject DialoguePanel;

        /// <summary>
        /// Imágenes de los personajes del diálogo
        /// </summary>
        Image[] CharactersImages;

        /// <summary>
        /// Imagen del nombre del personaje
        /// </summary>
        Image nameImage;

        /// <summary>
        /// Texto del nombre del personaje
        /// </summary>
        Text nameText;

        /// <summary>
        /// Texto del diálogo del personaje
        /// </summary>
        Text dialogueText;

        /// <summary>
        /// Información de el diálogo actual
        /// </summary>
        DialogueInfo currentDialogue;

        /// <summary>
        /// Diálogo actual
        /// </summary>
        int currentIndex;

        /// <summary>
        /// Evento del diálogo actual
        /// </summary>
        GameObject dialogueEvent;

        /// <summary>
        /// Botón para retroceder el diálogo
        /// </summary>
        GameObject PrevDialogueButton;

        /// <summary>
        /// Método Awake como referenciador del panel de diálogo
        /// </summary>
        void Awake()
        {
            // The search stops at the first child named "DialoguePanel". Later children with the
            // same name are ignored.
            for (int i = 0; i < transform.childCount; i++)
            {
                if(transform.GetChild(i).name == "DialoguePanel")
                {
                    DialoguePanel = transform.GetChild(i).gameObject;
                    break;
                }
            }

            // Index 0 is the back button and index 1 the forward button, by hierarchy order. Awake
            // runs once per instance, so these listeners are added only once.
            Button[] buttons = DialoguePanel.GetComponentsInChildren<Button>();
            buttons[0].onClick.AddListener(() => {
                PreviousDialogue();
            });
            buttons[1].onClick.AddListener(() => {
                NextDialogue();
            });

            PrevDialogueButton = buttons[0].gameObject;

            // Four fixed portrait slots. A dialogue with more than four distinct speakers other
            // than "ayuda" runs past this array in the portrait loops.
            CharactersImages = new Image[4];

            // Hierarchy order decides the indices: 1 to 4 are the portrait slots and 6 is the name
            // plate. Indices 0 and 5 are not used here.
            Image[] images = DialoguePanel.GetComponentsInChildren<Image>();
            //Recorro las 4 imágenes de los personajes
            for (int i = 1; i < 5; i++)
            {
                CharactersImages[i-1] = images[i];
            }
            //Referenciar la imagen del nombre del personaje
            nameImage = images[6];

            //Referenciar el texto del nombre del personaje
            nameText = DialoguePanel.GetComponentsInChildren<Text>()[1];
            //Referenciar el texto del diálogo del personaje
            dialogueText = DialoguePanel.GetComponentsInChildren<Text>()[0];
        }

        /// <summary>
        /// Método para mostrar el diálogo
        /// </summary>
        /// <param name="key">El identificador del diálogo actual</param>
        /// <param name="dialogueEvent">El evento referente al diálogo</param>
        public void ShowDialogue(string key, GameObject dialogueEvent)
        {
            //Limpio las imágenes
            foreach (Image img in CharactersImages)
            {
                // All slots are hidden first so that portraits from the previous dialogue do not
                // remain visible.
                img.enabled = false;
                img.sprite = new Sprite();
            }

            //Referenciar el diálogo actual
            currentDialogue = TextsManager.Instance.Dialogues[key];
            //Referenciar el evento actual
            this.dialogueEvent = dialogueEvent;
            //Reinicio el diálogo
            currentIndex = 0;

            //Activo el panel de diálogo
            DialoguePanel.SetActive(true);

            // GroupBy keeps groups in order of first appearance. For example, Order
            // ["cossio","ayuda","giner","cossio"] gives ["cossio","ayuda","giner"], and after
            // removing "ayuda" cossio fills slot 0 and giner slot 1.
            List<string> characters = currentDialogue.Order.GroupBy(x => x).Select(grp => grp.FirstOrDefault()).ToList();
            // "ayuda" never gets a portrait slot.
            characters.Remove("ayuda");

            for (int i = 0; i < characters.Count; i++)
            {
                CharactersImages[i].enabled = true;
                // Here currentIndex is 0, so every portrait starts with the first line's
                // expression. UpdateDialogue then resets them to Idle.
                CharactersImages[i].sprite = CharacterSprite(characters[i], currentDialogue.Expressions[currentIndex]);
            }

            //Actualizar el diálogo
            UpdateDialogue();
        }

        /// <summary>
        /// Método que se lanza cuando se pulsa el botón de retroceder el diálogo
        /// </summary>
        public void PreviousDialogue()
        {
            //Si el índice es mayor que 0, es que hay datos para retroceder
            if(currentIndex > 0)
            {
                //Reduzco el índice
                currentIndex--;
                //Actualizo el panel
                UpdateDialogue();
            }            
        }

        /// <summary>
        /// Método que se lanza cuando se pulsa el botón de seguir el diálogo
        /// </summary>
        public void NextDialogue()
        {
            //Si el índice es menor que el número de textos, es que hay más textos
            if (currentIndex < currentDialogue.Texts.Count - 1)
            {
                //Aumento el índice
                currentIndex++;
                //Actualiza el diálogo
                UpdateDialogue();
            }
            else //Sino, desactiva el panel 
            {
                // Only scenes that have a Puzzle react here: finishing the dialogue allows picking
                // the clue and shows the puzzle button.
                if (FindObjectOfType<Puzzle>())
                {
                    FindObjectOfType<Puzzle>().CanPickClue = true;
                    FindObjectOfType<Puzzle>().ButtonShowPuzzle.SetActive(true);
                }

                //Llamo a un evento del dialogo actual si lo tiene
                ExecuteEvents.Execute(dialogueEvent, new BaseEventData(EventSystem.current), ExecuteEvents.submitHandler);

                //Desactivo el panel de diálogo
                DialoguePanel.SetActive(false);
            }
        }

        /// <summary>
        /// Método para actualizar el diálogo
        /// </summary>
        public void UpdateDialogue()
        {
            //Si el índice es cero
            if (currentIndex == 0)
            {
                //Desactivo el botón de retroceder
                PrevDialogueButton.SetActive(false);
            }
            else
            {
                //Si no lo activo
                PrevDialogueButton.SetActive(true);
            }

            //Actualizo el nombre de el personaje que este hablando
            nameText.text = CharacterName(currentDialogue.Order[currentIndex]);
            //Actualizo el diálogo
            dialogueText.text = currentDialogue.Texts[currentIndex].
                Replace("btn_check", "<quad class=\"btn_check\"/>").
                Replace("btn_in", "<quad class=\"btn_in\"/>").
                Replace("btn_out", "<quad class=\"btn_out\"/>");

            //Almaceno el personaje que esté hablando
            string currentCharacter = currentDialogue.Order[currentIndex];

            //Almaceno los personajes que están hablando
            List<string> characters = currentDialogue.Order.GroupBy(x => x).Select(grp => grp.FirstOrDefault()).ToList();
            // The speakers list is rebuilt for every line, so each portrait returns to Idle before
            // the current speaker gets its expression.
            characters.Remove("ayuda");

            for (int i = 0; i < characters.Count; i++)
            {
                CharactersImages[i].enabled = true;
                // Sprites are named key_expression. The loop below recovers the key by splitting
                // the sprite name at the first underscore, so character keys must not contain one.
                CharactersImages[i].sprite = CharacterSprite(characters[i], "Idle");
            }

            //Si el personaje es "Ayuda"
            if(currentCharacter == "ayuda")
            {
                // "ayuda" has no portrait, so the name plate is placed over the first slot.
                nameImage.transform.localPosition = new Vector2(CharactersImages[0].transform.localPosition.x, nameImage.transform.localPosition.y);
            }
            else
            {
                //Recorro las imágenes de los personajes
                for (int i = 0; i < CharactersImages.Length; i++)
                {
                    //Almaceno el nombre del sprite
                    string character = CharactersImages[i].sprite.name.Split('_')[0];

                    //Si de el sprite coincide con el personaje que habla
                    if (character == currentCharacter)
                    {
                        //Cambio la expresión del personaje
                        CharactersImages[i].sprite = CharacterSprite(currentCharacter, currentDialogue.Expressions[currentIndex]);
                        //Cambio la posición de la imagen del nombre del personaje
                        nameImage.transform.localPosition = new Vector2(CharactersImages[i].transform.localPosition.x, nameImage.transform.localPosition.y);

                        // Only the first slot whose sprite matches the speaker is changed.
                        break;
                    }
                }
            }
            
        }

        /// <summary>
        /// Cargar la imagen del persjonaje para el diálogo
        /// </summary>
        /// <returns>El sprite del personaje</returns>
        Sprite CharacterSprite(string name, string expression)
        {
            // Loads Resources/Characters/<name>_<expression>. Resources.Load returns null when no
            // such asset exists.
            return Resources.Load<Sprite>("Characters/" + name + "_" + expression);
        }

        /// <summary>
        /// Devolver el nombre del personaje
        /// </summary>
        /// <returns>El nombre del personaje</returns>
        string CharacterName(string name)
        {
            // Unknown keys produce an empty name.
            switch (name)
            {
                case "arturo":
                    return "Arturo";
                case "cossio":
                    return "Manuel B. Cossío";
                case "giner":
                    return "Francisco Giner";
                case "lorca":
                    return "García Lorca";
                case "ortega":
                    return "José Ortega y Gasset";
                case "bunuel":
                    return "Luis Buñuel";
                case "manolito":
                    return "Manolito";
                case "maeztu":
                    return "Maria de Maeztu";
                case "petra":
                    return "Petra";
                case "dali":
                    return "Salvador Dalí";
                case "luis":
                    return "Luis";
                case "ayuda":
                    return "Ayuda";
                default:
                    return string.Empty;
            }
        }
    }
}
