/*
 * Exercises game rules through scene tests that call Start with a scene name and sometimes a
 * level, drive the scene with Run command strings (clicks and waits) or direct touches, and then
 * check which objects are shown and their texts, sprites, positions and the current scene. Order
 * matters in each sequence: the opening dialogue is closed with EndDialogue before the puzzle
 * buttons are used, a puzzle is opened before a piece is picked, and a piece is picked before a
 * slot. The last test builds a question loader by hand instead of starting a scene.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace CyveRo.Tests
{
    /// <summary>
    /// The rules and branches that the jobs rest on.
    /// </summary>
    public class RuleTests : GameTest
    {
        [Fact]
        public void MainMenuPastLevelZeroShowsPanelThreeWhoseStartResetsTheGame()
        {
            // Level 2 is past zero, so the menu is expected to skip Panel0.
            Start("MainMenu", 2);
            EndDialogue();
            Assert.False(Shown("Panel0"));
            Assert.Equal(new[] { "Comenzar", "Continuar", "Acerca de", "Créditos" }, Texts("Panel3"));
            // The About and Back round trip should return to Panel3 rather than to the first
            // panel.
            Run("click ButtonAbout", "click ButtonBack");
            Assert.True(Shown("Panel3"));
            // Starting a new game must write Level back to 0 in PlayerPrefs, dropping the level
            // passed to Start.
            Run("click ButtonStart");
            Assert.Equal(0, PlayerPrefs.GetInt("Level"));
        }

        [Fact]
        public void DialogueGoesBackAndForthAndPutsTheHelpPlateOverTheFirstSlot()
        {
            Start("ILE");
            // On the first line there is nothing to go back to, so the previous button stays
            // hidden.
            Assert.False(Shown("ButtonPrevious"));
            Run("click ButtonNext");
            Assert.Equal("Francisco Giner", TextOf("NameText"));
            Assert.Equal("cossio_Idle", SpriteOf("Character1"));
            Assert.Equal("giner_Sad", SpriteOf("Character2"));
            // The name plate follows the speaker: here it lines up with Character2, while the help
            // line expects it over Character1.
            Assert.Equal(PositionOf("Character2").x, PositionOf("NamePlate").x);
            Run("click ButtonPrevious");
            Assert.Equal("El viento ha desordenado mi despacho.", TextOf("DialogueText"));
            Assert.False(Shown("ButtonPrevious"));
            // Two steps from the first line reach the help line, whose expected text keeps the
            // quad tags as written.
            Run("click ButtonNext", "click ButtonNext");
            Assert.Equal("Ayuda", TextOf("NameText"));
            Assert.Equal("Pulsa <quad class=\"btn_in\"/> para abrir el puzzle y <quad class=\"btn_check\"/> para comprobarlo.", TextOf("DialogueText"));
            Assert.Equal(PositionOf("Character1").x, PositionOf("NamePlate").x);
        }

        [Theory]
        [InlineData(2, "Lugar0 Lugar1 Lugar2 Lugar3 Lugar6 Lugar8")]
        [InlineData(4, "Lugar1 Lugar3 Lugar4 Lugar6 Lugar8 ILE")]
        [InlineData(5, "Lugar0 Lugar1 Lugar3 Lugar5 Lugar6 Lugar8")]
        [InlineData(7, "Lugar0 Lugar1 Lugar3 Lugar6 Lugar7 Lugar8")]
        public void MapShowsThePlacesOfEachLevel(int level, string places)
        {
            Start("Map", level);
            MapCanvas map = Find<MapCanvas>();
            // Lists the active objects among Flujo with ILE appended, in that order, joined by
            // spaces; for example, at level 4 Lugar0 is expected to be hidden and ILE shown last.
            Assert.Equal(places, string.Join(" ", map.Flujo.Append(map.ILE).Where(p => p.activeSelf).Select(p => p.name)));
            // The place whose number equals the level uses the place_on sprite.
            Assert.Equal("place_on", SpriteOf("Lugar" + level));
        }

        [Fact]
        public void EnterIsOfferedOnlyOnTheCurrentPlaceWithAScene()
        {
            // At level 1, Lugar1 offers Enter, but Lugar0 only shows its name and Lugar3 also gets
            // no button.
            Start("Map", 1);
            Run("click Lugar1");
            Assert.True(Shown("EnterButton"));
            Run("click Lugar0");
            Assert.Equal("Museo Pedagógico", TextOf("PlaceName"));
            Assert.False(Shown("EnterButton"));
            Run("click Lugar1", "click Lugar3");
            Assert.False(Shown("EnterButton"));
        }

        [Theory]
        [InlineData(false, "No es correcto. Cierra el puzzle si quieres una pista.", "Te vas sin resolverlo. Recuerda que tienes una pista.")]
        [InlineData(true, "No es correcto. Inténtalo otra vez.", "Te vas sin resolverlo. Vuelve cuando quieras.")]
        public void IncorrectAndExitDialoguesOfferTheClueOnlyUntilItIsUsed(bool clueUsed, string incorrect, string exit)
        {
            Start("ILE");
            EndDialogue();
            // Using the clue first changes which incorrect and exit texts follow, as given in the
            // inline data.
            if (clueUsed)
            {
                Run("click ButtonShowPuzzle", "click estudiante1", "click ButtonClosePuzzle", "click ButtonClue");
                // After the clue, the student picked before closing is back to its plain sprite.
                Assert.Equal("estudiante1", SpriteOf("estudiante1"));
                EndDialogue();
            }
            Run("click ButtonShowPuzzle", "click estudiante2", "click ButtonCheck");
            Assert.Equal(incorrect, TextOf("DialogueText"));
            Assert.Equal("estudiante2", SpriteOf("estudiante2"));
            EndDialogue();
            Run("click ButtonShowPuzzle", "click estudiante3");
            // A scene's exit event shows any dialogue index past the clue's.
            Find<Puzzle>().ShowDialogue(3);
            Assert.Equal(exit, TextOf("DialogueText"));
            Assert.Equal("estudiante3", SpriteOf("estudiante3"));
            // Once the last line is passed and 1.1 seconds are waited, the scene is expected to be
            // Map.
            Run("click ButtonNext", "wait 1.1");
            Assert.Equal("Map", Scene);
        }

        [Theory]
        [InlineData("ILE", "Salir al menú", "MainMenu")]
        [InlineData("Senoritas", "Salir al mapa", "Map")]
        public void ClueExitLeadsToTheMenuFromIleAndToTheMapElsewhere(string scene, string label, string exit)
        {
            Start(scene);
            EndDialogue();
            Run("click ButtonShowPuzzle", "click ButtonClosePuzzle");
            // The exit label and its target depend on the scene: ILE leads to MainMenu and
            // Senoritas to Map.
            Assert.Equal(new[] { label }, Texts("ButtonExit"));
            Run("click ButtonExit", "wait 1.1");
            Assert.Equal(exit, Scene);
        }

        [Fact]
        public void HeldFingerSelectsOnlyOnce()
        {
            Start("ILE");
            EndDialogue();
            Run("click ButtonShowPuzzle");
            // The same spot is touched on two frames in a row, and the selected sprite is still
            // expected afterwards, so the held touch counts as one selection.
            for (int frame = 0; frame < 2; frame++)
            {
                Engine.Touch(PositionOf("estudiante1"));
                Engine.RunFrame();
            }
            Assert.Equal("estudiante1_on", SpriteOf("estudiante1"));
        }

        [Fact]
        public void SanVicenteFailsOnEmptyOrEmptiedSlotsAndGivesKidsBack()
        {
            Start("SanVicente", 1);
            EndDialogue();
            // One kid in hueco1 with the other slots empty fails the check.
            Run("click ButtonShowPuzzle", "click nino1", "click hueco1", "click ButtonCheck");
            Assert.Equal("Así no salimos bien. ¿Quieres una pista?", TextOf("DialogueText"));
            EndDialogue();
            // Clicking the filled hueco1 again empties it: nino1 reappears and the slot's renderer
            // is disabled, so the check fails again.
            Run("click ButtonShowPuzzle", "click nino3", "click hueco2", "click nino2", "click hueco3", "click hueco1");
            Assert.True(Shown("nino1"));
            Assert.False(GameObject.Find("hueco1").GetComponent<SpriteRenderer>().enabled);
            Run("click ButtonCheck");
            Assert.Equal("Así no salimos bien. ¿Quieres una pista?", TextOf("DialogueText"));
            EndDialogue();
            // Putting nino1 into hueco2, which holds nino3, brings nino3 back into view, and nino3
            // can then fill hueco1.
            Run("click ButtonShowPuzzle", "click nino1", "click hueco2");
            Assert.True(Shown("nino3"));
            Run("click nino3", "click hueco1");
            Assert.True(GameObject.Find("hueco1").GetComponent<SpriteRenderer>().enabled);
        }

        [Fact]
        public void SenoritasMarksWrongBowlsRedAndGivesIngredientsBack()
        {
            Start("Senoritas", 2);
            EndDialogue();
            // A second click on cuenco2 gives the leche back and leaves the bowl sprite as none.
            Run("click ButtonShowPuzzle", "click harina", "click cuenco1", "click leche", "click cuenco2", "click cuenco2");
            Assert.True(Shown("leche"));
            Assert.Equal("none", SpriteOf("cuenco2"));
            Run("click huevo", "click cuenco2", "click sal", "click cuenco3", "click ButtonCheck");
            // Each bowl's mark is judged on its own, so only cuenco3, holding sal, is red.
            Assert.Equal(new[] { "verde", "verde", "rojo" }, new[] { "marca1", "marca2", "marca3" }.Select(SpriteOf));
            Assert.Equal("La receta no es así. ¿Quieres una pista?", TextOf("DialogueText"));
            EndDialogue();
            // Replacing sal with azucar in cuenco3 gives the sal back; after a one second wait all
            // marks are green and the success line shows.
            Run("click ButtonShowPuzzle", "click azucar", "click cuenco3");
            Assert.True(Shown("sal"));
            Run("click ButtonCheck", "wait 1");
            Assert.Equal(new[] { "verde", "verde", "verde" }, new[] { "marca1", "marca2", "marca3" }.Select(SpriteOf));
            Assert.Equal("¡El bizcocho está listo!", TextOf("DialogueText"));
        }

        [Fact]
        public void QuestionWithoutCorrectGetsZeroAndAnOtherStageOnlyTheCombinedList()
        {
            // Built directly with an inline TextAsset holding one listening question that has a
            // single option and no correct element.
            LoadQuestionsInfo questions = new GameObject("Questions").AddComponent<LoadQuestionsInfo>();
            questions.file = new TextAsset { text = "<questions><listening><question><statement>Hi</statement><option1>a</option1></question></listening></questions>" };
            questions.LoadMenuInfo();
            // Four stage lists are expected, with only the last one holding the question, and its
            // Correct defaults to 0.
            Assert.Equal(new[] { 0, 0, 0, 1 }, questions.myQuestions.Select(stage => stage.Count));
            Assert.Equal(0, questions.myQuestions[3][0].Correct);
        }
    }
}
