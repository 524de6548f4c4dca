using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace CyveRo.Tests
{
    /// <summary>
    /// One test for each job of the game, through the example's scenes.
    /// </summary>
    public class JobTests : GameTest
    {
        /// <summary>
        /// Cartelas starts on cartela1, and each wait of 2 is expected to move it one card on, so
        /// after 4 in all it shows cartela3.
        /// </summary>
        [Fact]
        public void TitleCardsFollowEachOther()
        {
            Start("MainMenu");
            Assert.Equal("cartela1", SpriteOf("Cartelas"));
            Run("wait 2");
            Assert.Equal("cartela2", SpriteOf("Cartelas"));
            Run("wait 2");
            Assert.Equal("cartela3", SpriteOf("Cartelas"));
        }

        [Fact]
        public void MainMenuOpensAfterItsDialogueWithLabelledPanels()
        {
            Start("MainMenu");
            Assert.False(Shown("Panel0"));
            EndDialogue();
            // Texts gathers the Text components of Panel0 and its active children depth-first, so
            // the labels must match in hierarchy order.
            Assert.Equal(new[] { "Comenzar", "Acerca de", "Créditos" }, Texts("Panel0"));
            Run("click ButtonCredits");
            Assert.Equal("Guion, arte y programación: el equipo del proyecto.", TextOf("CreditsText"));
            Assert.True(Shown("Background_Empty"));
            Assert.False(Shown("Background"));
            Run("click ButtonBack");
            Assert.False(Shown("Panel2"));
            Run("click ButtonAbout");
            Assert.Equal("Un juego educativo de aventuras por el Madrid de principios del siglo XX.", TextOf("AboutText"));
            Run("click ButtonBack", "click ButtonStart", "wait 0.5");
            // At 0.5 the characters are expected between x -6 and -4; by 1.1 in all the scene has
            // changed to ILE.
            Assert.InRange(PositionOf("Characters").x, -6f, -4f);
            Run("wait 0.6");
            Assert.Equal("ILE", Scene);
        }

        [Fact]
        public void DialogueShowsSpeakerLinePortraitsAndThenThePuzzleButton()
        {
            Start("ILE");
            Assert.Equal("Manuel B. Cossío", TextOf("NameText"));
            Assert.Equal("El viento ha desordenado mi despacho.", TextOf("DialogueText"));
            Assert.Equal("cossio_Sad", SpriteOf("Character1"));
            Assert.Equal("giner_Idle", SpriteOf("Character2"));
            Assert.False(Shown("ButtonShowPuzzle"));
            // Three Next clicks end this dialogue, and only then does ButtonShowPuzzle become
            // active.
            Run("click ButtonNext", "click ButtonNext", "click ButtonNext");
            Assert.False(Shown("DialoguePanel"));
            Assert.True(Shown("ButtonShowPuzzle"));
        }

        [Fact]
        public void MapShowsReachablePlacesAndEntersTheCurrentOne()
        {
            Start("Map", 1);
            MapCanvas map = Find<MapCanvas>();
            // Flujo plus ILE, filtered to activeSelf and joined by name, lists the places
            // reachable at level 1 in Flujo's order.
            Assert.Equal("Lugar0 Lugar1 Lugar3 Lugar6 Lugar8 ILE", string.Join(" ", map.Flujo.Append(map.ILE).Where(p => p.activeSelf).Select(p => p.name)));
            Assert.Equal("place_on", SpriteOf("Lugar1"));
            Assert.Equal("place_off", SpriteOf("Lugar0"));
            Run("click Lugar1", "click ButtonPlaceMore", "wait 0.5");
            Assert.Equal("Colegio de San Vicente", TextOf("PlaceName"));
            Assert.Equal(new[] { "Colegio de San Vicente", "Calle de San Vicente, 3", "Los niños esperan su sitio en la foto." }, Texts("PlaceMaxPanel"));
            // With the detail panel open, Lugar1 sits at y 2 while Lugar0 stays at 0, to three
            // decimals; after closing, Lugar0 is expected at 2 as well.
            Assert.Equal(0f, PositionOf("Lugar0").y, 3);
            Assert.Equal(2f, PositionOf("Lugar1").y, 3);
            Run("click ButtonPlaceClose", "wait 0.5");
            Assert.Equal(2f, PositionOf("Lugar0").y, 3);
            Run("click Lugar1", "click EnterButton", "wait 1.1");
            Assert.Equal("SanVicente", Scene);
        }

        [Fact]
        public void PuzzleChecksAnswersAndSavesTheNextLevel()
        {
            Start("ILE");
            EndDialogue();
            Run("click ButtonShowPuzzle");
            Assert.False(Shown("ButtonShowPuzzle"));
            Assert.Equal("Toca a los estudiantes que llevan libros y pulsa <quad class=\"btn_check\"/>.", TextOf("PuzzleDescription"));
            // Checking with nothing selected is wrong: the puzzle and its button hide and the
            // wrong-answer line shows.
            Run("click ButtonCheck");
            Assert.False(Shown("PuzzlePanel"));
            Assert.False(Shown("ButtonShowPuzzle"));
            Assert.Equal("No es correcto. Cierra el puzzle si quieres una pista.", TextOf("DialogueText"));
            // A disabled Image leaves its object active, so Shown would still be true; the test
            // reads enabled directly.
            Assert.False(GameObject.Find("Character2").GetComponent<Image>().enabled);
            // estudiante1 is picked with the mouse and estudiante3 with a finger.
            Run("click ButtonNext", "click ButtonShowPuzzle", "click estudiante1", "touch estudiante3", "click ButtonCheck");
            Assert.False(Shown("DialoguePanel"));
            // Right after a correct check no dialogue is shown; the success line comes after a
            // wait of 1.
            Run("wait 1");
            Assert.Equal("¡Muy bien! Vamos al mapa.", TextOf("DialogueText"));
            Run("click ButtonNext", "wait 1.1");
            // Starting from level 0, a solved ILE saves Level 1 and then loads Map.
            Assert.Equal(1, PlayerPrefs.GetInt("Level"));
            Assert.Equal("Map", Scene);
        }

        [Fact]
        public void CluePanelShowsTheSceneClueAndItsButtons()
        {
            Start("ILE");
            EndDialogue();
            Run("click ButtonShowPuzzle", "click ButtonClosePuzzle");
            Assert.Equal(new[] { "Pista", "Más información", "Salir al menú", "Volver" }, Texts("ClueMinPanel"));
            Assert.False(Shown("ClueMaxPanel"));
            Run("click ButtonMoreInfo");
            Assert.Equal("Los estudiantes", TextOf("ClueTitle"));
            Assert.Equal("Los que llevan libros van a clase.", TextOf("ClueDescription"));
            Assert.Equal("ILE_Clue", SpriteOf("ClueImage"));
            // Back closes the clue panel and returns to the open puzzle, while ButtonClue closes
            // it and shows the hint as dialogue.
            Run("click ButtonBack");
            Assert.False(Shown("CluePanel"));
            Assert.True(Shown("PuzzlePanel"));
            Run("click ButtonClosePuzzle", "click ButtonClue");
            Assert.False(Shown("CluePanel"));
            Assert.Equal("Fíjate en quién lleva libros.", TextOf("DialogueText"));
        }

        [Fact]
        public void EstudiantesIsRightOnlyWhenExactlyTheTargetsAreOn()
        {
            Start("ILE");
            EndDialogue();
            // Choosing estudiante4 besides estudiante1 and estudiante3 turns its sprite to the _on
            // form and makes the check fail.
            Run("click ButtonShowPuzzle", "click estudiante1", "click estudiante3", "click estudiante4");
            Assert.Equal("estudiante4_on", SpriteOf("estudiante4"));
            Run("click ButtonCheck");
            // After the failed check, estudiante1 is expected back on its plain sprite.
            Assert.Equal("estudiante1", SpriteOf("estudiante1"));
            Assert.False(Shown("aula-abierta"));
            EndDialogue();
            // Clicking estudiante4 twice turns it off again, leaving estudiante1 and estudiante3,
            // and the check then shows aula-abierta.
            Run("click ButtonShowPuzzle", "click estudiante1", "click estudiante3", "click estudiante4", "click estudiante4", "click ButtonCheck");
            Assert.True(Shown("aula-abierta"));
        }

        [Fact]
        public void SanVicenteIsRightWhenEverySlotHoldsItsKid()
        {
            Start("SanVicente", 1);
            EndDialogue();
            // Only the last kid clicked is selected: nino1 turns on and nino2 goes back to its
            // plain sprite.
            Run("click ButtonShowPuzzle", "click nino2", "click nino1");
            Assert.Equal("nino1_on", SpriteOf("nino1"));
            Assert.Equal("nino2", SpriteOf("nino2"));
            // Clicking a slot moves the selected kid into it, so nino1 hides and hueco1 takes its
            // sprite; this placement is the one the test expects to be accepted.
            Run("click hueco1", "click nino3", "click hueco2", "click nino2", "click hueco3");
            Assert.False(Shown("nino1"));
            Assert.Equal("nino1", SpriteOf("hueco1"));
            Run("click ButtonCheck", "wait 1");
            Assert.Equal("¡Qué foto tan bonita!", TextOf("DialogueText"));
        }

        [Fact]
        public void SenoritasMarksRightBowlsGreenAndThoseOfAnotherBowlYellow()
        {
            Start("Senoritas", 2);
            EndDialogue();
            // Each ingredient-then-bowl pair of clicks puts the ingredient into that bowl, hiding
            // it and giving the bowl a sel_ sprite.
            Run("click ButtonShowPuzzle", "click harina", "click cuenco1", "click azucar", "click cuenco2", "click huevo", "click cuenco3");
            Assert.False(Shown("harina"));
            Assert.Equal("sel_azucar", SpriteOf("cuenco2"));
            Run("click ButtonCheck");
            // Marks are compared in bowl order: marca1 is expected verde, and marca2 and marca3
            // amarillo, for this placement.
            Assert.Equal(new[] { "verde", "amarillo", "amarillo" }, new[] { "marca1", "marca2", "marca3" }.Select(SpriteOf));
            Assert.Equal("La receta no es así. ¿Quieres una pista?", TextOf("DialogueText"));
        }

        [Fact]
        public void RoomZoomsPapersAndNoteAndOpensTheWindow()
        {
            Start("ILE");
            EndDialogue();
            Run("click papeles-mesa");
            Assert.False(Shown("papeles-mesa-ampliado"));
            Run("click ButtonShowPuzzle", "click papeles-mesa", "touch nota-ventana");
            Assert.True(Shown("papeles-mesa-ampliado"));
            Assert.True(Shown("nota-ventana-ampliada"));
            Run("click papeles-mesa-ampliado", "touch nota-ventana-ampliada");
            Assert.False(Shown("papeles-mesa-ampliado"));
            Assert.False(Shown("nota-ventana-ampliada"));
            // The mouse and a finger each open and close the window.
            Run("click ventana");
            Assert.True(Shown("viento"));
            Assert.True(Shown("papeles-suelo"));
            Assert.False(Shown("ventana"));
            Run("touch ventana-abierta");
            Assert.True(Shown("ventana"));
            Assert.False(Shown("reloj-suelo"));
            Assert.False(Shown("viento"));
            Run("touch ventana");
            Assert.True(Shown("ventana-abierta"));
            // After the window is opened again, clicking reloj-suelo is expected to bring
            // papeles-mesa back.
            Run("click reloj-suelo");
            Assert.True(Shown("papeles-mesa"));
        }

        [Fact]
        public void EndingSingsFadesShowsThreeCreditsAndReturnsToTheMenu()
        {
            Start("End", 3);
            EndDialogue();
            EndEvent end = Find<EndEvent>();
            // The stub's AudioSource never resets isPlaying, so this shows only that Play was
            // called.
            Assert.True(end.GetComponent<AudioSource>().isPlaying);
            Run("wait 0.5");
            Assert.Equal("kid1_sing1", SpriteOf("kid1"));
            Assert.False(end.ExitButton.interactable);
            // The exit button is usable and fully opaque by 16.5 in all, with the fader at alpha
            // 0.8.
            Run("wait 16");
            Assert.True(end.ExitButton.interactable);
            Assert.Equal(1f, end.ExitButton.image.color.a, 3);
            Assert.Equal(0.8f, end.FaderImage.color.a, 3);
            Run("wait 2");
            // Timeline from the end of the dialogue: first credit fully shown at 18.5, fading at
            // 28.5, second at 30.5, third at 42.5, and MainMenu by 55.5.
            Assert.Equal("Gracias por jugar.", TextOf("CreditsText"));
            Assert.Equal(1f, end.CreditsText.color.a, 3);
            // Each credit fades out before the next one replaces it.
            Run("wait 10");
            Assert.Equal("Gracias por jugar.", TextOf("CreditsText"));
            Assert.InRange(end.CreditsText.color.a, 0.1f, 0.9f);
            Run("wait 2");
            Assert.Equal("Guion y arte: el equipo del proyecto.", TextOf("CreditsText"));
            Run("wait 12");
            Assert.Equal("Programación: el equipo del proyecto.", TextOf("CreditsText"));
            Run("wait 13");
            Assert.Equal("MainMenu", Scene);
        }

        [Fact]
        public void AmbientMusicFadesInWithTheSceneAndOutBeforeTheNext()
        {
            Start("Map");
            AudioSource music = Find<AmbientMusicManager>().GetComponent<AudioSource>();
            Assert.Equal("Map_music", music.clip.name);
            Assert.True(music.enabled);
            Assert.True(music.isPlaying);
            // Right after loading, the Map music already plays at a low volume, reaching 1 after a
            // wait of 1.
            Assert.InRange(music.volume, 0.01f, 0.1f);
            Run("wait 1");
            Assert.Equal(1f, music.volume);
            // PlayLevel is called directly, and half a second later the volume is expected near
            // half.
            MenuCanvas.Instance.PlayLevel("ILE");
            Run("wait 0.5");
            Assert.InRange(music.volume, 0.4f, 0.6f);
        }

        [Fact]
        public void PlayLevelReplacesTheSceneButKeepsTheQuestionBank()
        {
            Start("MainMenu", 2);
            EndDialogue();
            GameObject menu = GameObject.Find("MainMenuCanvas");
            LoadQuestionsInfo questions = Find<LoadQuestionsInfo>();
            Run("click ButtonContinue", "wait 1.1");
            Assert.Equal("Map", Scene);
            // The menu reference taken before the load now tests false, since the stub's bool
            // conversion is false for objects a scene load destroyed, while the question bank's
            // object survives the load.
            Assert.False(menu);
            Assert.True(questions);
            Assert.True(Shown("MapCanvas"));
        }

        [Fact]
        public void QuestionBankSortsTheQuestionsByStage()
        {
            Start("MainMenu");
            List<List<QuestionInfo>> questions = Find<LoadQuestionsInfo>().myQuestions;
            // myQuestions holds one list per stage: four stages of 2, 2, 2 and 6 questions.
            Assert.Equal(new[] { 2, 2, 2, 6 }, questions.Select(stage => stage.Count));
            QuestionInfo library = questions[1][0];
            Assert.Equal("A place where you borrow books is a ___.", library.Statement);
            Assert.Equal(new[] { "library", "bookshop", "kitchen", "station" }, library.Options);
            Assert.Equal(2, questions[0][1].Correct);
            Assert.Contains(questions[3], question => question.Statement == library.Statement);
        }
    }
}
