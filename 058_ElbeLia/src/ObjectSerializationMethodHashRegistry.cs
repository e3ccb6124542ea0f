/*
 * Maps serialization methods of the project model to 32-character hexadecimal values, one entry
 * per method. Each method is identified by its type, method name and parameter count. The table
 * lives in a single private dictionary that starts empty. It gets its entries from one private
 * method that makes 320 Add calls, written in case-insensitive key order.
 */
using System.Collections.Generic;

namespace ElbeLia;

/// <summary>
/// Each entry pairs a serialization routine of the project model with a recorded fingerprint. The
/// key is the namespace-qualified type name, then the method name, then "_cArgs" and the method's
/// parameter count. For example, "ElbeLia.Story.ReadXElement_cArgs2" names the
/// two-parameter ReadXElement on Story. Each value is a 32-character lowercase hexadecimal string,
/// which is 128 bits.
/// </summary>
internal sealed class ObjectSerializationMethodHashRegistry
{
    /// <summary>
    /// Built with no comparer, so keys use the default string equality, which is ordinal and
    /// case-sensitive: "ElbeLia.Slides.exRecordingSlide" and a spelling with a capital E are
    /// different keys. readonly fixes only the reference, and entries can still be added or
    /// removed. Dictionary does not support a write running at the same time as any other access,
    /// so filling must finish before concurrent lookups begin.
    /// </summary>
    private readonly Dictionary<string, string> methodHashes = new Dictionary<string, string>();

    /// <summary>
    /// Every line uses Dictionary.Add rather than the indexer. A key that is already present throws
    /// ArgumentException instead of being overwritten, and entries added before the failing line
    /// stay in the table. A second run on the same instance would therefore throw at the first Add,
    /// since that key would already exist. A run that finishes leaves 320 entries.
    /// </summary>
    private void NeverCallThisMethod()
    {
        // Worked key split: take the text before "_cArgs" and cut it at its last dot. That gives
        // type "ElbeLia.Capture.Actions.Model.ActionTypes.ActionBase" and method "CreateXElement",
        // and the digits after "_cArgs" give a parameter count of 1. Cutting at the first dot
        // would fail for every key, because all type names here are namespace-qualified.
        this.methodHashes.Add("ElbeLia.Capture.Actions.Model.ActionTypes.ActionBase.CreateXElement_cArgs1", "0ae9f0dea0e50cd5675a4870d128da53");
        // ActionBase has just these two entries, with no ReadXElement or SetObjectData key. A
        // missing key means no value is recorded for that method: TryGetValue reports false, while
        // the indexer throws KeyNotFoundException.
        this.methodHashes.Add("ElbeLia.Capture.Actions.Model.ActionTypes.ActionBase.GetObjectData_cArgs2", "993719c86715775e2b73275e5ce984c2");
        // ClickActionBase, KeyboardShortcutAction, KeyboardTypingAction and MouseDragAction each
        // record exactly the same pair as ActionBase. That pair is CreateXElement with one
        // parameter and GetObjectData with two.
        this.methodHashes.Add("ElbeLia.Capture.Actions.Model.ActionTypes.ClickActionBase.CreateXElement_cArgs1", "776ad901500dacce952f242ed761213b");
        this.methodHashes.Add("ElbeLia.Capture.Actions.Model.ActionTypes.ClickActionBase.GetObjectData_cArgs2", "eb1d78a24b575d3ad10bfa419db57578");
        this.methodHashes.Add("ElbeLia.Capture.Actions.Model.ActionTypes.KeyboardShortcutAction.CreateXElement_cArgs1", "5067a7b44a09cb4aa920140c5c53199d");
        this.methodHashes.Add("ElbeLia.Capture.Actions.Model.ActionTypes.KeyboardShortcutAction.GetObjectData_cArgs2", "cf41b30e0f762f76b0b74c63c4520109");
        this.methodHashes.Add("ElbeLia.Capture.Actions.Model.ActionTypes.KeyboardTypingAction.CreateXElement_cArgs1", "d55a9ac4a530b4703cca2cbf247ecbf3");
        this.methodHashes.Add("ElbeLia.Capture.Actions.Model.ActionTypes.KeyboardTypingAction.GetObjectData_cArgs2", "7cd6d927b52846943771903dd9d008a9");
        this.methodHashes.Add("ElbeLia.Capture.Actions.Model.ActionTypes.MouseDragAction.CreateXElement_cArgs1", "cd5315326ea6b6e96c15ee34f8cf831a");
        this.methodHashes.Add("ElbeLia.Capture.Actions.Model.ActionTypes.MouseDragAction.GetObjectData_cArgs2", "8611f7e53eaddd52d0ca71888d96b29e");
        // TooltipAction adds a two-parameter ReadXElement, which makes it the only type under
        // ActionTypes with three entries.
        this.methodHashes.Add("ElbeLia.Capture.Actions.Model.ActionTypes.TooltipAction.CreateXElement_cArgs1", "fdf733d1c25d8011afb495e808c8b457");
        this.methodHashes.Add("ElbeLia.Capture.Actions.Model.ActionTypes.TooltipAction.GetObjectData_cArgs2", "48b0523e7e1f11350964fcf6e2d1adfc");
        this.methodHashes.Add("ElbeLia.Capture.Actions.Model.ActionTypes.TooltipAction.ReadXElement_cArgs2", "0da740c55329d3d4dcd9169fefd853c7");
        // OldRecording lists all four method names: CreateXElement (1), GetObjectData (2),
        // ReadXElement (2) and SetObjectData (3). Across the whole table, GetObjectData and
        // ReadXElement always carry _cArgs2. CreateXElement appears with 1 or 2, and SetObjectData
        // with 2 or 3.
        this.methodHashes.Add("ElbeLia.Capture.Recording.OldRecording.CreateXElement_cArgs1", "b0c2901ee2187083810666e8bad9aa98");
        this.methodHashes.Add("ElbeLia.Capture.Recording.OldRecording.GetObjectData_cArgs2", "a8d949c1a6606af26cecabd1c5b99e0e");
        this.methodHashes.Add("ElbeLia.Capture.Recording.OldRecording.ReadXElement_cArgs2", "017e19b205db9153c5423b753f88e8aa");
        this.methodHashes.Add("ElbeLia.Capture.Recording.OldRecording.SetObjectData_cArgs3", "a13b4f71af0b00a842b1e2ff83c541a8");
        // RecordingCursorInfo stops at three entries, with no SetObjectData key. Which method
        // names appear varies per type, so code must not assume all four names exist just because
        // a type has some of them.
        this.methodHashes.Add("ElbeLia.Capture.Recording.RecordingCursorInfo.CreateXElement_cArgs1", "ea8563e05bb3cc89fe18c72a4f9a24af");
        this.methodHashes.Add("ElbeLia.Capture.Recording.RecordingCursorInfo.GetObjectData_cArgs2", "8858030e780f0a1739ef9deda0200583");
        this.methodHashes.Add("ElbeLia.Capture.Recording.RecordingCursorInfo.ReadXElement_cArgs2", "85dacd28052d16666775467421899af1");
        // Language's CreateXElement is keyed with _cArgs2, not _cArgs1, so a key built for a
        // one-parameter form would miss it. This type has no GetObjectData entry.
        this.methodHashes.Add("ElbeLia.Capture.Settings.Language.CreateXElement_cArgs2", "f193f40012daa152917d0bcfeab5fe36");
        this.methodHashes.Add("ElbeLia.Capture.Settings.Language.ReadXElement_cArgs2", "4b511d861ec9ed7791382fb03087c051");
        // TrainingSettings also uses the two-parameter CreateXElement form, alongside
        // GetObjectData and ReadXElement, and has no SetObjectData key.
        this.methodHashes.Add("ElbeLia.Capture.Settings.TrainingSettings.CreateXElement_cArgs2", "55515b6029e8fd3c5f17561f5a415770");
        this.methodHashes.Add("ElbeLia.Capture.Settings.TrainingSettings.GetObjectData_cArgs2", "e8c8112c891ba6559df1ead9838c22d5");
        this.methodHashes.Add("ElbeLia.Capture.Settings.TrainingSettings.ReadXElement_cArgs2", "2ba4b62670b4e84ff9273ba4a18d05a9");
        // CursorContext sits directly under the root namespace, so its keys contain only two dots:
        // one after "ElbeLia" and one before the method name.
        this.methodHashes.Add("ElbeLia.CursorContext.CreateXElement_cArgs1", "793c41d3d6010e00235bf00099909a1f");
        this.methodHashes.Add("ElbeLia.CursorContext.GetObjectData_cArgs2", "25678303a9edcac027139e0ad51ff7f9");
        this.methodHashes.Add("ElbeLia.CursorContext.ReadXElement_cArgs2", "8d61ff48167e45b01bcbaeb8d9f06358");
        this.methodHashes.Add("ElbeLia.CursorContext.SetObjectData_cArgs3", "9596bd19de0e4606687b8c35e2276e7b");
        // CursorImageInfo and ProjectCursorImageInfo are separate types with separate values.
        // Matching only on the ending "CursorImageInfo.CreateXElement_cArgs1" would hit both keys.
        this.methodHashes.Add("ElbeLia.CursorImageInfo.CreateXElement_cArgs1", "7e5dc99501edec5ae4bddbfbb3193089");
        this.methodHashes.Add("ElbeLia.CursorImageInfo.GetObjectData_cArgs2", "1f247406f5992505172183c48fa9b72a");
        this.methodHashes.Add("ElbeLia.CursorImageInfo.ReadXElement_cArgs2", "008c4b13f4d7d3ab97511480fcede86a");
        this.methodHashes.Add("ElbeLia.CursorImageInfo.SetObjectData_cArgs3", "b9cb3b32044515783174aab8369dc31a");
        // MessageSlide and MessagesScene are both root-level types whose names differ by a letter
        // and a word. MessageSlide has all four method names.
        this.methodHashes.Add("ElbeLia.MessageSlide.CreateXElement_cArgs1", "c476ebf75dd001d3914010e95de6b9c6");
        this.methodHashes.Add("ElbeLia.MessageSlide.GetObjectData_cArgs2", "290cea378b103b0e8ed942933aff1916");
        this.methodHashes.Add("ElbeLia.MessageSlide.ReadXElement_cArgs2", "97490f45fa3cfbd1795e2da354d0eb71");
        this.methodHashes.Add("ElbeLia.MessageSlide.SetObjectData_cArgs3", "e0bdf89bd1b963872de5d62ea880f41e");
        // MessagesScene records only GetObjectData with two parameters and SetObjectData with
        // three.
        this.methodHashes.Add("ElbeLia.MessagesScene.GetObjectData_cArgs2", "02b0d61154b40802f8193a90c15d9452");
        this.methodHashes.Add("ElbeLia.MessagesScene.SetObjectData_cArgs3", "f6d7b6c22f1447fffc704133f05e22aa");
        // ProjectCursorImageInfo has the same shape as CursorImageInfo: CreateXElement 1,
        // GetObjectData 2, ReadXElement 2, SetObjectData 3, each with its own value.
        this.methodHashes.Add("ElbeLia.ProjectCursorImageInfo.CreateXElement_cArgs1", "b637acda0ff4352019f007e3f361fe03");
        this.methodHashes.Add("ElbeLia.ProjectCursorImageInfo.GetObjectData_cArgs2", "0016321b02b1e0bd70bc9129dc96b689");
        this.methodHashes.Add("ElbeLia.ProjectCursorImageInfo.ReadXElement_cArgs2", "d9acc46d889d639573bec02f617889e6");
        this.methodHashes.Add("ElbeLia.ProjectCursorImageInfo.SetObjectData_cArgs3", "605f44c77cc3a18077cf79f35d85d16b");
        // QuestionBankScene's keys are split around those of QuestionBankSceneProperties, because
        // ".QuestionBankSceneProperties" sorts before ".ReadXElement" and ".SetObjectData". A
        // prefix search for "ElbeLia.Quiz.QuestionBankScene." returns eight keys from two types.
        // Without the trailing dot, it also catches QuestionBankScenes.
        this.methodHashes.Add("ElbeLia.Quiz.QuestionBankScene.CreateXElement_cArgs1", "e47b2af8e20ccc18838421c07eb1ae22");
        this.methodHashes.Add("ElbeLia.Quiz.QuestionBankScene.GetObjectData_cArgs2", "ac4bc6f959cc75307e86eee3b0fbf129");
        // QuestionBankScene here is followed by another segment. Cutting at the last dot gives
        // type "ElbeLia.Quiz.QuestionBankScene.QuestionBankSceneProperties", method
        // "CreateXElement" and 1 parameter. Cutting at an earlier dot would wrongly attribute this
        // key to QuestionBankScene.
        this.methodHashes.Add("ElbeLia.Quiz.QuestionBankScene.QuestionBankSceneProperties.CreateXElement_cArgs1", "96b9e3917de60778f72bed223bd13c88");
        this.methodHashes.Add("ElbeLia.Quiz.QuestionBankScene.QuestionBankSceneProperties.GetObjectData_cArgs2", "cb28e70b985ef610410ed14b3ed9cf4a");
        this.methodHashes.Add("ElbeLia.Quiz.QuestionBankScene.QuestionBankSceneProperties.ReadXElement_cArgs2", "aeac7367c434cc7905d73d1dcbd2900f");
        this.methodHashes.Add("ElbeLia.Quiz.QuestionBankScene.QuestionBankSceneProperties.SetObjectData_cArgs3", "22c83f44383f28054dfb9d288909856d");
        this.methodHashes.Add("ElbeLia.Quiz.QuestionBankScene.ReadXElement_cArgs2", "54a1a28266eac4fc20d5e3d10f84b980");
        this.methodHashes.Add("ElbeLia.Quiz.QuestionBankScene.SetObjectData_cArgs3", "07757c92827cc8d026756950e64cb6ad");
        // QuestionBankScenes records only a three-parameter SetObjectData. Its value is the same
        // 32 characters as ResultScene's three-parameter SetObjectData further down. Values are
        // not unique, so the table cannot be inverted to find a single key from a value.
        this.methodHashes.Add("ElbeLia.Quiz.QuestionBankScenes.SetObjectData_cArgs3", "9443c304117eddbd17571b9edee5e358");
        // QuestionBankSlide is a prefix of QuestionBankSlideQuestion, so prefix matches need the
        // dot after the type name. With the dot, each of the two types yields exactly its own four
        // keys.
        this.methodHashes.Add("ElbeLia.Quiz.QuestionBankSlide.CreateXElement_cArgs1", "cae1632a3f43e859be8ce852758d989e");
        this.methodHashes.Add("ElbeLia.Quiz.QuestionBankSlide.GetObjectData_cArgs2", "7ef7a9e0533ab6ecb4452d6628c0432f");
        this.methodHashes.Add("ElbeLia.Quiz.QuestionBankSlide.ReadXElement_cArgs2", "d5845b581ce85654ea562eebe9a9f70c");
        this.methodHashes.Add("ElbeLia.Quiz.QuestionBankSlide.SetObjectData_cArgs3", "aef49895dc05b5ce5180e830b59ad4f2");
        this.methodHashes.Add("ElbeLia.Quiz.QuestionBankSlideQuestion.CreateXElement_cArgs1", "c73f536da09c2cc3a034c94338988dfe");
        this.methodHashes.Add("ElbeLia.Quiz.QuestionBankSlideQuestion.GetObjectData_cArgs2", "9cbc5b26add412dc90c8d811e91c43c5");
        this.methodHashes.Add("ElbeLia.Quiz.QuestionBankSlideQuestion.ReadXElement_cArgs2", "ad6cb1282bfd7438799d88a5c1d54de7");
        this.methodHashes.Add("ElbeLia.Quiz.QuestionBankSlideQuestion.SetObjectData_cArgs3", "b7fbaaa0ef61b529f669a76a1f0c50fe");
        // QuestionDefaults follows the four-entry pattern, with SetObjectData at three parameters.
        this.methodHashes.Add("ElbeLia.Quiz.QuestionDefaults.CreateXElement_cArgs1", "2792442bc3fa0226fcd8555ab24f78c5");
        this.methodHashes.Add("ElbeLia.Quiz.QuestionDefaults.GetObjectData_cArgs2", "a42453fb5b925643c82d6ccc3dd3f4b1");
        this.methodHashes.Add("ElbeLia.Quiz.QuestionDefaults.ReadXElement_cArgs2", "25c7ec06685df63bdc99146ecf877145");
        this.methodHashes.Add("ElbeLia.Quiz.QuestionDefaults.SetObjectData_cArgs3", "d0e40edb3d9bf4a7334b82837dc52cc5");
        // QuestionIDs has a single entry, a two-parameter CreateXElement.
        this.methodHashes.Add("ElbeLia.Quiz.QuestionIDs.CreateXElement_cArgs2", "f1fc3abe6fc5e32e717662ff67bec34a");
        // In "ElbeLia.Quiz.Quiz" the type name repeats the namespace's last segment, and cutting
        // at the last dot still yields type "ElbeLia.Quiz.Quiz". Keys under "ElbeLia.Quizmaker"
        // share the text "ElbeLia.Quiz", so a prefix must end in a dot to keep the two namespaces
        // apart.
        this.methodHashes.Add("ElbeLia.Quiz.Quiz.CreateXElement_cArgs1", "3ac990d33628ea6912521805c7ba20ee");
        this.methodHashes.Add("ElbeLia.Quiz.Quiz.GetObjectData_cArgs2", "d3ac778b8fe3a1ec20985a033ac2c52b");
        this.methodHashes.Add("ElbeLia.Quiz.Quiz.ReadXElement_cArgs2", "a8593a008ea9b126952ef7c8091ffc39");
        this.methodHashes.Add("ElbeLia.Quiz.Quiz.SetObjectData_cArgs3", "ec4119eb6c2eab7a09d5b0d2b4ab49f2");
        // QuizManager, and ResultQuestionData after it, each carry the four-entry pattern, with
        // SetObjectData at three parameters.
        this.methodHashes.Add("ElbeLia.Quiz.QuizManager.CreateXElement_cArgs1", "471f106aa2ba82e79991932f0fb420a2");
        this.methodHashes.Add("ElbeLia.Quiz.QuizManager.GetObjectData_cArgs2", "6926503b15e62e78e954af8293ea3d32");
        this.methodHashes.Add("ElbeLia.Quiz.QuizManager.ReadXElement_cArgs2", "34561a4d18dae1fc258fe868fa677fdd");
        this.methodHashes.Add("ElbeLia.Quiz.QuizManager.SetObjectData_cArgs3", "eb61f47d5f86d89ff27064a6052a8112");
        this.methodHashes.Add("ElbeLia.Quiz.ResultQuestionData.CreateXElement_cArgs1", "463e2361f3a3c73741b4333c4d74f860");
        this.methodHashes.Add("ElbeLia.Quiz.ResultQuestionData.GetObjectData_cArgs2", "340fe1ac7bca9c0c7a2758087f856d7c");
        this.methodHashes.Add("ElbeLia.Quiz.ResultQuestionData.ReadXElement_cArgs2", "759d932639607ff24f6a9c3893f84353");
        this.methodHashes.Add("ElbeLia.Quiz.ResultQuestionData.SetObjectData_cArgs3", "aa725333b9bfe69e76b96c5a5ff1baa7");
        // QuizmakerResultsInteraction has five entries because SetObjectData is listed twice, with
        // two parameters and with three. The parameter count in the key is what keeps these
        // overloads apart. The two-parameter value equals ResultScene's two-parameter value below.
        this.methodHashes.Add("ElbeLia.Quizmaker.Project.QuizmakerResultsInteraction.CreateXElement_cArgs1", "971ab54243d5c895c47e3427b90c8179");
        this.methodHashes.Add("ElbeLia.Quizmaker.Project.QuizmakerResultsInteraction.GetObjectData_cArgs2", "3a4cb8c8c62695648b67620b2e420fae");
        this.methodHashes.Add("ElbeLia.Quizmaker.Project.QuizmakerResultsInteraction.ReadXElement_cArgs2", "a25e1745098582882c50a9f939dce4c9");
        this.methodHashes.Add("ElbeLia.Quizmaker.Project.QuizmakerResultsInteraction.SetObjectData_cArgs2", "3ccf07432fba82e8a10ae412b956e6a3");
        this.methodHashes.Add("ElbeLia.Quizmaker.Project.QuizmakerResultsInteraction.SetObjectData_cArgs3", "5a9db8529a4576583809b352c9c80673");
        // ResultScene records only the two SetObjectData overloads, and both values recur
        // elsewhere. The two-parameter value matches QuizmakerResultsInteraction, and the
        // three-parameter value matches QuestionBankScenes.
        this.methodHashes.Add("ElbeLia.Quizmaker.Project.ResultScene.SetObjectData_cArgs2", "3ccf07432fba82e8a10ae412b956e6a3");
        this.methodHashes.Add("ElbeLia.Quizmaker.Project.ResultScene.SetObjectData_cArgs3", "9443c304117eddbd17571b9edee5e358");
        // QuizmakerQuiz belongs to ElbeLia.Quizmaker, not ElbeLia.Quiz, and has the four-entry
        // pattern with a three-parameter SetObjectData.
        this.methodHashes.Add("ElbeLia.Quizmaker.QuizmakerQuiz.CreateXElement_cArgs1", "98dbb5a33021cdfbcbc4d88338644f02");
        this.methodHashes.Add("ElbeLia.Quizmaker.QuizmakerQuiz.GetObjectData_cArgs2", "3ad3efb7a13202f48b8f12b286357cd9");
        this.methodHashes.Add("ElbeLia.Quizmaker.QuizmakerQuiz.ReadXElement_cArgs2", "793c863696b8285635297ef9053ee28c");
        this.methodHashes.Add("ElbeLia.Quizmaker.QuizmakerQuiz.SetObjectData_cArgs3", "e9bedf31170e69cef5591347939e0904");
        // All five QuizmakerOutlineItem keys map to one identical value. They cover two
        // CreateXElement overloads, GetObjectData, ReadXElement and a two-parameter SetObjectData.
        // Each line holds its own copy of the string, so changing one key's value leaves the other
        // four as they are.
        this.methodHashes.Add("ElbeLia.Quizmaker.Toc.QuizmakerOutlineItem.CreateXElement_cArgs1", "84059d36f661aad7788e64d0cfe59b2b");
        this.methodHashes.Add("ElbeLia.Quizmaker.Toc.QuizmakerOutlineItem.CreateXElement_cArgs2", "84059d36f661aad7788e64d0cfe59b2b");
        this.methodHashes.Add("ElbeLia.Quizmaker.Toc.QuizmakerOutlineItem.GetObjectData_cArgs2", "84059d36f661aad7788e64d0cfe59b2b");
        this.methodHashes.Add("ElbeLia.Quizmaker.Toc.QuizmakerOutlineItem.ReadXElement_cArgs2", "84059d36f661aad7788e64d0cfe59b2b");
        this.methodHashes.Add("ElbeLia.Quizmaker.Toc.QuizmakerOutlineItem.SetObjectData_cArgs2", "84059d36f661aad7788e64d0cfe59b2b");
        // AudioReference has all four method names, with SetObjectData at three parameters.
        this.methodHashes.Add("ElbeLia.Shapes.AudioReference.CreateXElement_cArgs1", "9696be1e6d07f9b3b9a218e86c0e05a9");
        this.methodHashes.Add("ElbeLia.Shapes.AudioReference.GetObjectData_cArgs2", "e181e0d87e450a6115973634743ca8d3");
        this.methodHashes.Add("ElbeLia.Shapes.AudioReference.ReadXElement_cArgs2", "6b904d9b37baa85669a284689b6a6a0d");
        this.methodHashes.Add("ElbeLia.Shapes.AudioReference.SetObjectData_cArgs3", "ef26e396779a1d3eb7b3b789bac435fc");
        // CompositeSound records only CreateXElement with one parameter and ReadXElement with two.
        this.methodHashes.Add("ElbeLia.Shapes.CompositeSound.CreateXElement_cArgs1", "ae15e055bc58688bd71551276becc833");
        this.methodHashes.Add("ElbeLia.Shapes.CompositeSound.ReadXElement_cArgs2", "338b569c00a9d276435da58b94d7a341");
        // DialShape's SetObjectData is keyed with two parameters, while ShortAnswer just below
        // uses three. Build keys with the count exactly as written here, or the lookup misses.
        this.methodHashes.Add("ElbeLia.Shapes.Controls.Dials.DialShape.CreateXElement_cArgs1", "f72a0dbaa6593300081fa495c6a56b4a");
        this.methodHashes.Add("ElbeLia.Shapes.Controls.Dials.DialShape.GetObjectData_cArgs2", "46be9bbad8b02f9fc28282985bf75073");
        this.methodHashes.Add("ElbeLia.Shapes.Controls.Dials.DialShape.ReadXElement_cArgs2", "92fe2aeaa1e61dd97c68823444fd2409");
        this.methodHashes.Add("ElbeLia.Shapes.Controls.Dials.DialShape.SetObjectData_cArgs2", "e0c1380931bfc8e2c9ba7184265fd310");
        this.methodHashes.Add("ElbeLia.Shapes.Controls.ShortAnswer.CreateXElement_cArgs1", "78d842b6ff09d9f33ae3c4a6fe68582f");
        this.methodHashes.Add("ElbeLia.Shapes.Controls.ShortAnswer.GetObjectData_cArgs2", "311eb141039794e9dc01395fd376ab73");
        this.methodHashes.Add("ElbeLia.Shapes.Controls.ShortAnswer.ReadXElement_cArgs2", "d1be8d3c7e15e678ab6f5ca7a41c3e4c");
        this.methodHashes.Add("ElbeLia.Shapes.Controls.ShortAnswer.SetObjectData_cArgs3", "ae218d7c5ace670fb979d2215272b72e");
        // SliderShape and SliderShapeRenderer each list four entries, with SetObjectData at two
        // parameters. SliderShape is a prefix of SliderShapeRenderer unless the trailing dot is
        // included.
        this.methodHashes.Add("ElbeLia.Shapes.Controls.SliderShape.CreateXElement_cArgs1", "1f56449a847b366f0b3a60943b0b1bbb");
        this.methodHashes.Add("ElbeLia.Shapes.Controls.SliderShape.GetObjectData_cArgs2", "730ddbab7fe2a7fc0f1c402cbb4e5502");
        this.methodHashes.Add("ElbeLia.Shapes.Controls.SliderShape.ReadXElement_cArgs2", "50de589d106e83b1895217cf298a11c5");
        this.methodHashes.Add("ElbeLia.Shapes.Controls.SliderShape.SetObjectData_cArgs2", "02d7b329153cb66953b57705fafd68f7");
        this.methodHashes.Add("ElbeLia.Shapes.Controls.SliderShapeRenderer.CreateXElement_cArgs1", "075bdd08fccf4794bf3f08dad9a2ff15");
        this.methodHashes.Add("ElbeLia.Shapes.Controls.SliderShapeRenderer.GetObjectData_cArgs2", "092f94f9069effa4ccf3b56853d8a30c");
        this.methodHashes.Add("ElbeLia.Shapes.Controls.SliderShapeRenderer.ReadXElement_cArgs2", "7a97d19440e08535d14eccbcbd529377");
        this.methodHashes.Add("ElbeLia.Shapes.Controls.SliderShapeRenderer.SetObjectData_cArgs2", "fff1d3168cf2552ee0ed4c2114ac8c03");
        // Table has no SetObjectData key and uses CreateXElement with two parameters.
        // TableBorderStyle, TableCellBackgroundStyle and TableCellStyle also use two, while
        // TableCell, TableColumn and TableRow use one.
        this.methodHashes.Add("ElbeLia.Shapes.Controls.Tables.Model.Table.CreateXElement_cArgs2", "607154fc3d996300188748df38ffd26d");
        this.methodHashes.Add("ElbeLia.Shapes.Controls.Tables.Model.Table.GetObjectData_cArgs2", "2ab7029396a9ef1a2ed523066db66f16");
        this.methodHashes.Add("ElbeLia.Shapes.Controls.Tables.Model.Table.ReadXElement_cArgs2", "be586ef95bc292b5d2da4a018e08ee1c");
        this.methodHashes.Add("ElbeLia.Shapes.Controls.Tables.Model.TableBorderStyle.CreateXElement_cArgs2", "168e47005843878d385a863a26c5c9b0");
        this.methodHashes.Add("ElbeLia.Shapes.Controls.Tables.Model.TableBorderStyle.GetObjectData_cArgs2", "82081233fa0d30045d19d6da1bdce31e");
        this.methodHashes.Add("ElbeLia.Shapes.Controls.Tables.Model.TableBorderStyle.ReadXElement_cArgs2", "a1a6836813affe30cd4a602f1468931d");
        this.methodHashes.Add("ElbeLia.Shapes.Controls.Tables.Model.TableBorderStyle.SetObjectData_cArgs2", "3e3472973f09c299105c7b3f7808b60f");
        // A prefix search on "ElbeLia.Shapes.Controls.Tables.Model.TableCell" without a trailing
        // dot also returns the TableCellBackgroundStyle and TableCellStyle keys. That gives twelve
        // keys instead of TableCell's four.
        this.methodHashes.Add("ElbeLia.Shapes.Controls.Tables.Model.TableCell.CreateXElement_cArgs1", "1d678230d7b7c18dc0492135d52dad3f");
        this.methodHashes.Add("ElbeLia.Shapes.Controls.Tables.Model.TableCell.GetObjectData_cArgs2", "bb470e4f89f1475c7aa3e8d9ad910667");
        this.methodHashes.Add("ElbeLia.Shapes.Controls.Tables.Model.TableCell.ReadXElement_cArgs2", "fe1ada669a89d965f64987180ebb90ec");
        this.methodHashes.Add("ElbeLia.Shapes.Controls.Tables.Model.TableCell.SetObjectData_cArgs2", "c67df22a95bfd7987e7558ac208964ef");
        this.methodHashes.Add("ElbeLia.Shapes.Controls.Tables.Model.TableCellBackgroundStyle.CreateXElement_cArgs2", "6ba11f51043ae9dfb0b2f8e3ba91f91e");
        this.methodHashes.Add("ElbeLia.Shapes.Controls.Tables.Model.TableCellBackgroundStyle.GetObjectData_cArgs2", "aaa43f14ed8ea160028da8962d0e0429");
        this.methodHashes.Add("ElbeLia.Shapes.Controls.Tables.Model.TableCellBackgroundStyle.ReadXElement_cArgs2", "8875772eec6117ff96ee4333fd84deae");
        this.methodHashes.Add("ElbeLia.Shapes.Controls.Tables.Model.TableCellBackgroundStyle.SetObjectData_cArgs2", "1d7d87254497239c7743332fee069c73");
        this.methodHashes.Add("ElbeLia.Shapes.Controls.Tables.Model.TableCellStyle.CreateXElement_cArgs2", "64097b6280d85982dba7851bc9f4d0fa");
        this.methodHashes.Add("ElbeLia.Shapes.Controls.Tables.Model.TableCellStyle.GetObjectData_cArgs2", "dd2d9ff5d65422a9cae865ad2e6050cb");
        this.methodHashes.Add("ElbeLia.Shapes.Controls.Tables.Model.TableCellStyle.ReadXElement_cArgs2", "6cf4a1cf578538e2018a7bd33503f72d");
        this.methodHashes.Add("ElbeLia.Shapes.Controls.Tables.Model.TableCellStyle.SetObjectData_cArgs2", "8d4c411a4f8aa545563e016091b15b13");
        // TableColumn and TableRow finish Tables.Model. Every type in that namespace that lists
        // SetObjectData keys it with two parameters.
        this.methodHashes.Add("ElbeLia.Shapes.Controls.Tables.Model.TableColumn.CreateXElement_cArgs1", "7ac5dd70e5b9f492196990f05a869750");
        this.methodHashes.Add("ElbeLia.Shapes.Controls.Tables.Model.TableColumn.GetObjectData_cArgs2", "3154dc846de677a50a7596514a4efee9");
        this.methodHashes.Add("ElbeLia.Shapes.Controls.Tables.Model.TableColumn.ReadXElement_cArgs2", "53861306e4270cdd1256df641c548334");
        this.methodHashes.Add("ElbeLia.Shapes.Controls.Tables.Model.TableColumn.SetObjectData_cArgs2", "f505e8bc3126d48661f216f412774838");
        this.methodHashes.Add("ElbeLia.Shapes.Controls.Tables.Model.TableRow.CreateXElement_cArgs1", "97e2e01dba3b472b896a3a53afcf9964");
        this.methodHashes.Add("ElbeLia.Shapes.Controls.Tables.Model.TableRow.GetObjectData_cArgs2", "b6db706b8a1cb64206b352dac9c26d50");
        this.methodHashes.Add("ElbeLia.Shapes.Controls.Tables.Model.TableRow.ReadXElement_cArgs2", "798dd153001c3cd10384faa7dd633d95");
        this.methodHashes.Add("ElbeLia.Shapes.Controls.Tables.Model.TableRow.SetObjectData_cArgs2", "5f1d11484e9dda0c274ae81f8d151091");
        // TableCellsClipboardData sits in Tables, not Tables.Model, and has only a two-parameter
        // CreateXElement and a ReadXElement.
        this.methodHashes.Add("ElbeLia.Shapes.Controls.Tables.TableCellsClipboardData.CreateXElement_cArgs2", "162a40ab6e1bb6e94c2cfbaf1ebe79db");
        this.methodHashes.Add("ElbeLia.Shapes.Controls.Tables.TableCellsClipboardData.ReadXElement_cArgs2", "d055924d1331b24a057baf4ca25478c3");
        // TableSelectionManager, like TableTextFormatterDelegate below, has a single GetObjectData
        // entry.
        this.methodHashes.Add("ElbeLia.Shapes.Controls.Tables.TableSelectionManager.GetObjectData_cArgs2", "8dbb55e95a7b02c2ca50f13962d357e7");
        // TableShape has all four method names, with SetObjectData at two parameters.
        this.methodHashes.Add("ElbeLia.Shapes.Controls.Tables.TableShape.CreateXElement_cArgs1", "94ed2049882c8ba9600b95c7f7bb98d0");
        this.methodHashes.Add("ElbeLia.Shapes.Controls.Tables.TableShape.GetObjectData_cArgs2", "8fa8a42e98eb81f9309ae2969f765a92");
        this.methodHashes.Add("ElbeLia.Shapes.Controls.Tables.TableShape.ReadXElement_cArgs2", "3bbde70ee78df8f231fe6f64c45a3d20");
        this.methodHashes.Add("ElbeLia.Shapes.Controls.Tables.TableShape.SetObjectData_cArgs2", "b8d8f6ddb36f16fbdf2096fe202de0a3");
        this.methodHashes.Add("ElbeLia.Shapes.Controls.Tables.TableTextFormatterDelegate.GetObjectData_cArgs2", "6854f5d9a6908542b6162096cb690a10");
        // TextEntry and TextEntryBase each list four entries, with three-parameter SetObjectData.
        // "TextEntry" without a dot prefixes both types' keys.
        this.methodHashes.Add("ElbeLia.Shapes.Controls.TextEntry.CreateXElement_cArgs1", "113eb5a5532e2c78250c4ec5699335b0");
        this.methodHashes.Add("ElbeLia.Shapes.Controls.TextEntry.GetObjectData_cArgs2", "c797ec60cea1661c416f5a9b1c837b2a");
        this.methodHashes.Add("ElbeLia.Shapes.Controls.TextEntry.ReadXElement_cArgs2", "40e4c994985cfd42576493083fa86876");
        this.methodHashes.Add("ElbeLia.Shapes.Controls.TextEntry.SetObjectData_cArgs3", "02a3fa083c802af087725e3b9fd3a902");
        this.methodHashes.Add("ElbeLia.Shapes.Controls.TextEntryBase.CreateXElement_cArgs1", "88b7a3ee20d128ab25f24b51943b9384");
        this.methodHashes.Add("ElbeLia.Shapes.Controls.TextEntryBase.GetObjectData_cArgs2", "8d1f7fc8117d7db6f207fa9347364b3c");
        this.methodHashes.Add("ElbeLia.Shapes.Controls.TextEntryBase.ReadXElement_cArgs2", "30d1829246a5d0f823b1d73231598b37");
        this.methodHashes.Add("ElbeLia.Shapes.Controls.TextEntryBase.SetObjectData_cArgs3", "3e121c909654ba1fdf85f7431b02ff8c");
        // EngageWebObjectShape, and FeedbackSubSlide after it, follow the four-entry pattern with
        // three-parameter SetObjectData.
        this.methodHashes.Add("ElbeLia.Shapes.EngageWebObjectShape.CreateXElement_cArgs1", "61ea564ba179d520b0e4cc509aba4181");
        this.methodHashes.Add("ElbeLia.Shapes.EngageWebObjectShape.GetObjectData_cArgs2", "5375562bb93f007ac28aef5f1a1e869c");
        this.methodHashes.Add("ElbeLia.Shapes.EngageWebObjectShape.ReadXElement_cArgs2", "fe4546829354fc72dd4478a16e9ecc68");
        this.methodHashes.Add("ElbeLia.Shapes.EngageWebObjectShape.SetObjectData_cArgs3", "30382d102bdeb7bcf6afe69f2b9e1031");
        this.methodHashes.Add("ElbeLia.Shapes.FeedbackSubSlide.CreateXElement_cArgs1", "6f8fb4487bf9dbebe5fc8bb974e045ff");
        this.methodHashes.Add("ElbeLia.Shapes.FeedbackSubSlide.GetObjectData_cArgs2", "0c753fb621355225bf0f7bfe5c8f475b");
        this.methodHashes.Add("ElbeLia.Shapes.FeedbackSubSlide.ReadXElement_cArgs2", "8454c43d0c01502b8492bd72dee62e8f");
        this.methodHashes.Add("ElbeLia.Shapes.FeedbackSubSlide.SetObjectData_cArgs3", "ed6a5874b7b3ddff6515b0b631b82ea3");
        // FeedbackTextBox lists both SetObjectData overloads, for five entries. Its lowercase "b"
        // in Feedback differs from FeedBackButtonShape under Simple.Buttons, and the
        // case-sensitive comparer treats these as different spellings.
        this.methodHashes.Add("ElbeLia.Shapes.FeedbackTextBox.CreateXElement_cArgs1", "13650d761885ce428f4553c4cea01987");
        this.methodHashes.Add("ElbeLia.Shapes.FeedbackTextBox.GetObjectData_cArgs2", "434405964f27cea58264d88459b96ae4");
        this.methodHashes.Add("ElbeLia.Shapes.FeedbackTextBox.ReadXElement_cArgs2", "d96a562efe38c5747988fa55dab8e068");
        this.methodHashes.Add("ElbeLia.Shapes.FeedbackTextBox.SetObjectData_cArgs2", "b511410fb2fce093dba5a1bf1d86bd4f");
        this.methodHashes.Add("ElbeLia.Shapes.FeedbackTextBox.SetObjectData_cArgs3", "59b1de6380903717e01b5e58cacd7b65");
        // This FlashbackVideo is under Shapes. FlashbackVideoTimeLayerContext under
        // Timeline.View.Layers is a separate type whose keys do not share this namespace prefix.
        this.methodHashes.Add("ElbeLia.Shapes.FlashbackVideo.CreateXElement_cArgs1", "5dedb888b60035b57b86f8c6da2df9c1");
        this.methodHashes.Add("ElbeLia.Shapes.FlashbackVideo.GetObjectData_cArgs2", "83e4e0ec5462ade7523784eda9a01d6a");
        this.methodHashes.Add("ElbeLia.Shapes.FlashbackVideo.ReadXElement_cArgs2", "4f10e377bb96762d8ea80b24e8d57771");
        this.methodHashes.Add("ElbeLia.Shapes.FlashbackVideo.SetObjectData_cArgs3", "7e896737131fc91a97cc7bfcf6b3d6c0");
        // ElbeLia.Shapes.InteractionBase is distinct from every type under
        // ElbeLia.Shapes.Interactions. The bare prefix "ElbeLia.Shapes.Interaction" matches both
        // groups.
        this.methodHashes.Add("ElbeLia.Shapes.InteractionBase.CreateXElement_cArgs1", "76961fb079cf40c6e1a78484592c33bd");
        this.methodHashes.Add("ElbeLia.Shapes.InteractionBase.GetObjectData_cArgs2", "6403573393a9dac4f30a62cae04e8d64");
        this.methodHashes.Add("ElbeLia.Shapes.InteractionBase.ReadXElement_cArgs2", "58418561343576f73f35f30ba7c3d756");
        this.methodHashes.Add("ElbeLia.Shapes.InteractionBase.SetObjectData_cArgs3", "ef7f493f00ce01b48efb01dfd04a494c");
        // InteractionHeaderButtonBase's four values are identical, method for method, to those of
        // InteractionHeaderShape below. The keys stay distinct; only the values coincide.
        this.methodHashes.Add("ElbeLia.Shapes.InteractionHeaderButtonBase.CreateXElement_cArgs1", "edc8ca8b1e65d8eaf395103eb72a69d0");
        this.methodHashes.Add("ElbeLia.Shapes.InteractionHeaderButtonBase.GetObjectData_cArgs2", "65e17918e496d76db52493a5a759020a");
        this.methodHashes.Add("ElbeLia.Shapes.InteractionHeaderButtonBase.ReadXElement_cArgs2", "a922e25ef22e9fdcc06387de1d4d5137");
        this.methodHashes.Add("ElbeLia.Shapes.InteractionHeaderButtonBase.SetObjectData_cArgs3", "317fa79dbf9480012fc198f426edbca1");
        // InteractionHeaderNavButton shares the "InteractionHeader" start but has four values of
        // its own.
        this.methodHashes.Add("ElbeLia.Shapes.InteractionHeaderNavButton.CreateXElement_cArgs1", "db7dacd4cddfecab90d15e29cda581e4");
        this.methodHashes.Add("ElbeLia.Shapes.InteractionHeaderNavButton.GetObjectData_cArgs2", "c0bb8e0291668c74f6b724cdf05bedfb");
        this.methodHashes.Add("ElbeLia.Shapes.InteractionHeaderNavButton.ReadXElement_cArgs2", "5c8c1cd02c473863ebec9ff2ad38e2e3");
        this.methodHashes.Add("ElbeLia.Shapes.InteractionHeaderNavButton.SetObjectData_cArgs3", "c1333f714dca1bc0edb828f3762e97bd");
        // These are the same four values as InteractionHeaderButtonBase, in the same method order:
        // CreateXElement, GetObjectData, ReadXElement, SetObjectData.
        this.methodHashes.Add("ElbeLia.Shapes.InteractionHeaderShape.CreateXElement_cArgs1", "edc8ca8b1e65d8eaf395103eb72a69d0");
        this.methodHashes.Add("ElbeLia.Shapes.InteractionHeaderShape.GetObjectData_cArgs2", "65e17918e496d76db52493a5a759020a");
        this.methodHashes.Add("ElbeLia.Shapes.InteractionHeaderShape.ReadXElement_cArgs2", "a922e25ef22e9fdcc06387de1d4d5137");
        this.methodHashes.Add("ElbeLia.Shapes.InteractionHeaderShape.SetObjectData_cArgs3", "317fa79dbf9480012fc198f426edbca1");
        // Types under ElbeLia.Shapes.Interactions run from here to WordBankInteraction. Each of
        // them that lists SetObjectData keys it with three parameters.
        this.methodHashes.Add("ElbeLia.Shapes.Interactions.DragDropInteraction.CreateXElement_cArgs1", "340a16e4b5f5bf5c4303260cc2089e9f");
        this.methodHashes.Add("ElbeLia.Shapes.Interactions.DragDropInteraction.GetObjectData_cArgs2", "fe341519d2c96f1b1fa6cc509bd58ec8");
        this.methodHashes.Add("ElbeLia.Shapes.Interactions.DragDropInteraction.ReadXElement_cArgs2", "90ae752381f87a97c111dcd22f5c8b01");
        this.methodHashes.Add("ElbeLia.Shapes.Interactions.DragDropInteraction.SetObjectData_cArgs3", "57e5380e61dcceab17c646e2624b74f3");
        this.methodHashes.Add("ElbeLia.Shapes.Interactions.FreeFormHotspotInteraction.CreateXElement_cArgs1", "40381fb03039b50eedb5406505a3d6e7");
        this.methodHashes.Add("ElbeLia.Shapes.Interactions.FreeFormHotspotInteraction.GetObjectData_cArgs2", "689c737309d26485fc9b765441ed8f75");
        this.methodHashes.Add("ElbeLia.Shapes.Interactions.FreeFormHotspotInteraction.ReadXElement_cArgs2", "b71948f3181192d244228db91d0efeb5");
        this.methodHashes.Add("ElbeLia.Shapes.Interactions.FreeFormHotspotInteraction.SetObjectData_cArgs3", "6d3f9a3c2045bf873ae868ebc290d92f");
        // FreeFormInteractionBase sorts between FreeFormHotspotInteraction and
        // FreeFormTextEntryInteraction. InteractionFreeFormChoice comes later because sorting
        // follows the start of the type name, not shared words inside it.
        this.methodHashes.Add("ElbeLia.Shapes.Interactions.FreeFormInteractionBase.CreateXElement_cArgs1", "9422831489ca18096652afdce4114c96");
        this.methodHashes.Add("ElbeLia.Shapes.Interactions.FreeFormInteractionBase.GetObjectData_cArgs2", "d1617fef23b233c614bb558ea643f3c6");
        this.methodHashes.Add("ElbeLia.Shapes.Interactions.FreeFormInteractionBase.ReadXElement_cArgs2", "d420b561d1da392b0e646a5a5f5182f3");
        this.methodHashes.Add("ElbeLia.Shapes.Interactions.FreeFormInteractionBase.SetObjectData_cArgs3", "17026c8eca3b2575b6dfecb7ab1542f1");
        this.methodHashes.Add("ElbeLia.Shapes.Interactions.FreeFormTextEntryInteraction.CreateXElement_cArgs1", "7004f02e60be787d2cb67d1561918720");
        this.methodHashes.Add("ElbeLia.Shapes.Interactions.FreeFormTextEntryInteraction.GetObjectData_cArgs2", "e266d7285b5783fcef202657b7e8da3b");
        this.methodHashes.Add("ElbeLia.Shapes.Interactions.FreeFormTextEntryInteraction.ReadXElement_cArgs2", "0e730293ca24c4eb2ccedba4ab107988");
        this.methodHashes.Add("ElbeLia.Shapes.Interactions.FreeFormTextEntryInteraction.SetObjectData_cArgs3", "33f7a30595617d6458ffcb4f605b1123");
        this.methodHashes.Add("ElbeLia.Shapes.Interactions.InteractionFreeFormChoice.CreateXElement_cArgs1", "ce9e11f165ea9c507578790caab740dd");
        this.methodHashes.Add("ElbeLia.Shapes.Interactions.InteractionFreeFormChoice.GetObjectData_cArgs2", "15c70a1a013a6b3d64b609b9fb3ea52e");
        this.methodHashes.Add("ElbeLia.Shapes.Interactions.InteractionFreeFormChoice.ReadXElement_cArgs2", "5f8b24f49cd83a889b06d507f35454ed");
        this.methodHashes.Add("ElbeLia.Shapes.Interactions.InteractionFreeFormChoice.SetObjectData_cArgs3", "9d5be470104028c2cd0ff07c2e9bcbfb");
        this.methodHashes.Add("ElbeLia.Shapes.Interactions.LabeledGraphicInteraction.CreateXElement_cArgs1", "3f99fae05257af3a10fdd91886f6b4ef");
        this.methodHashes.Add("ElbeLia.Shapes.Interactions.LabeledGraphicInteraction.GetObjectData_cArgs2", "df0dcbe678c199f43e4815476197dafc");
        this.methodHashes.Add("ElbeLia.Shapes.Interactions.LabeledGraphicInteraction.ReadXElement_cArgs2", "968bcb5a44ac14fd15d2d09a99545ba5");
        this.methodHashes.Add("ElbeLia.Shapes.Interactions.LabeledGraphicInteraction.SetObjectData_cArgs3", "a62a0e3635b48b968c5b97b7210e5d52");
        // LikertInteraction is not a prefix of LikertStatement, but "Likert" alone matches the
        // eight keys of both types.
        this.methodHashes.Add("ElbeLia.Shapes.Interactions.LikertInteraction.CreateXElement_cArgs1", "eafbf07f0f2208665289c5916dc1e8fa");
        this.methodHashes.Add("ElbeLia.Shapes.Interactions.LikertInteraction.GetObjectData_cArgs2", "17c6170a82ada3f3650a7dfdbbfc3d35");
        this.methodHashes.Add("ElbeLia.Shapes.Interactions.LikertInteraction.ReadXElement_cArgs2", "2a3efb7e828d78cf25f0f303cfeb2022");
        this.methodHashes.Add("ElbeLia.Shapes.Interactions.LikertInteraction.SetObjectData_cArgs3", "fafa080e401bea11fde685b8f19cb466");
        this.methodHashes.Add("ElbeLia.Shapes.Interactions.LikertStatement.CreateXElement_cArgs1", "ba6f07d3475e5a2d09778ce7a512e4b7");
        this.methodHashes.Add("ElbeLia.Shapes.Interactions.LikertStatement.GetObjectData_cArgs2", "ac103f86d2e914183639109cfc3a41b4");
        this.methodHashes.Add("ElbeLia.Shapes.Interactions.LikertStatement.ReadXElement_cArgs2", "3dd7fa62eccda9cfe2d1dfa69c114cd2");
        this.methodHashes.Add("ElbeLia.Shapes.Interactions.LikertStatement.SetObjectData_cArgs3", "2337bd65c6ccb2d8f81d01abdf5a2672");
        this.methodHashes.Add("ElbeLia.Shapes.Interactions.NumericInteraction.CreateXElement_cArgs1", "d4ad727687d7a3bef33a005160489cf0");
        this.methodHashes.Add("ElbeLia.Shapes.Interactions.NumericInteraction.GetObjectData_cArgs2", "b338c505e6913a0fdd8c0ca0339510d1");
        this.methodHashes.Add("ElbeLia.Shapes.Interactions.NumericInteraction.ReadXElement_cArgs2", "086a781c9c1f940bd86fcacc3c362cbc");
        this.methodHashes.Add("ElbeLia.Shapes.Interactions.NumericInteraction.SetObjectData_cArgs3", "e2bb481f7fbb9ae2575ffa7cd1a44c29");
        this.methodHashes.Add("ElbeLia.Shapes.Interactions.ResultButtonShape.CreateXElement_cArgs1", "6877ef3ae73e86f5372ad2d4d51047b2");
        this.methodHashes.Add("ElbeLia.Shapes.Interactions.ResultButtonShape.GetObjectData_cArgs2", "bb60741c0c9d3039fe6129ec3f694b78");
        this.methodHashes.Add("ElbeLia.Shapes.Interactions.ResultButtonShape.ReadXElement_cArgs2", "eeef7f75f476da0299b0c344f5650177");
        this.methodHashes.Add("ElbeLia.Shapes.Interactions.ResultButtonShape.SetObjectData_cArgs3", "4a8968d64a951718a2d201317ce7a6f9");
        // ResultsInteraction here and QuizmakerResultsInteraction under ElbeLia.Quizmaker.Project
        // are different keys with different values. A match on short type names alone would be
        // ambiguous.
        this.methodHashes.Add("ElbeLia.Shapes.Interactions.ResultsInteraction.CreateXElement_cArgs1", "8d57a79a8260bb85af6475dd0e3ff78a");
        this.methodHashes.Add("ElbeLia.Shapes.Interactions.ResultsInteraction.GetObjectData_cArgs2", "b381415e55c4dd46061973c6b885fd0e");
        this.methodHashes.Add("ElbeLia.Shapes.Interactions.ResultsInteraction.ReadXElement_cArgs2", "b3caf182e6517c0d6f61651523404510");
        this.methodHashes.Add("ElbeLia.Shapes.Interactions.ResultsInteraction.SetObjectData_cArgs3", "15d1e96588975c1d3ebb61b52ad7d960");
        // TabShape, TabsInteraction, TabSubSlide is case-insensitive order: after "Tab" the
        // letters S, s, S tie, and then h, I, u decide. Ordinal order would place TabSubSlide
        // before TabsInteraction, so new lines follow the case-insensitive rule.
        this.methodHashes.Add("ElbeLia.Shapes.Interactions.TabShape.CreateXElement_cArgs1", "6f012e7fe0421f0928b6465c9d9a5fb4");
        this.methodHashes.Add("ElbeLia.Shapes.Interactions.TabShape.GetObjectData_cArgs2", "93341a301128e3d6b99fefb545e8e7dd");
        this.methodHashes.Add("ElbeLia.Shapes.Interactions.TabShape.ReadXElement_cArgs2", "d5fe95321cecf5d714166b5e37ba0ceb");
        this.methodHashes.Add("ElbeLia.Shapes.Interactions.TabShape.SetObjectData_cArgs3", "2f19d25597d3afe6e1d2ccd24b67e68e");
        this.methodHashes.Add("ElbeLia.Shapes.Interactions.TabsInteraction.CreateXElement_cArgs1", "687a160989c1224c2272b791b8f2716c");
        this.methodHashes.Add("ElbeLia.Shapes.Interactions.TabsInteraction.GetObjectData_cArgs2", "34a596aa833375e4480fbd52de719d6b");
        this.methodHashes.Add("ElbeLia.Shapes.Interactions.TabsInteraction.ReadXElement_cArgs2", "97a9736205ccd0f647ef2a0a36399290");
        this.methodHashes.Add("ElbeLia.Shapes.Interactions.TabsInteraction.SetObjectData_cArgs3", "b5bf46ebed31ca03fdfce006191ef19f");
        // TabSubSlide has three entries and is the only type under Interactions with no
        // SetObjectData key.
        this.methodHashes.Add("ElbeLia.Shapes.Interactions.TabSubSlide.CreateXElement_cArgs1", "d065709a58a0cc3a430709665889a7d6");
        this.methodHashes.Add("ElbeLia.Shapes.Interactions.TabSubSlide.GetObjectData_cArgs2", "fb32fc160cca79221a66550f3bd9a50b");
        this.methodHashes.Add("ElbeLia.Shapes.Interactions.TabSubSlide.ReadXElement_cArgs2", "73f734828dc3528520423e3c2a26c677");
        // WordBankInteraction closes the Interactions group, with the four-entry pattern.
        this.methodHashes.Add("ElbeLia.Shapes.Interactions.WordBankInteraction.CreateXElement_cArgs1", "e542da3c1f2d3dc5882a89e7230d99b3");
        this.methodHashes.Add("ElbeLia.Shapes.Interactions.WordBankInteraction.GetObjectData_cArgs2", "a94ec7015b64e5e0e414d03b201e0aa6");
        this.methodHashes.Add("ElbeLia.Shapes.Interactions.WordBankInteraction.ReadXElement_cArgs2", "aac30d6228fb15a813c935473d2144bd");
        this.methodHashes.Add("ElbeLia.Shapes.Interactions.WordBankInteraction.SetObjectData_cArgs3", "173f7cd1ae256ccb3b04b68e04d1ed83");
        // MouseCursorShape lists both SetObjectData overloads, with two and three parameters, for
        // five entries in all.
        this.methodHashes.Add("ElbeLia.Shapes.MouseCursorShape.CreateXElement_cArgs1", "bb5d98fc193c603a791638b4191e3c93");
        this.methodHashes.Add("ElbeLia.Shapes.MouseCursorShape.GetObjectData_cArgs2", "28e8e99cf274d4b3338a3f0cbc661665");
        this.methodHashes.Add("ElbeLia.Shapes.MouseCursorShape.ReadXElement_cArgs2", "11f403b7efc22f947cf134490722d0b4");
        this.methodHashes.Add("ElbeLia.Shapes.MouseCursorShape.SetObjectData_cArgs2", "7524d1811231ec2ec347e7484d88954e");
        this.methodHashes.Add("ElbeLia.Shapes.MouseCursorShape.SetObjectData_cArgs3", "a6f3c803d04876044f1999c8c1e98166");
        // Simple.Buttons holds two button types with the four-entry pattern. The capital "B" in
        // FeedBackButtonShape must be matched exactly.
        this.methodHashes.Add("ElbeLia.Shapes.Simple.Buttons.FeedBackButtonShape.CreateXElement_cArgs1", "e080c9a13a4807774f41849c73a4b20f");
        this.methodHashes.Add("ElbeLia.Shapes.Simple.Buttons.FeedBackButtonShape.GetObjectData_cArgs2", "b61f16aa49c4b462256abf8d5caccd48");
        this.methodHashes.Add("ElbeLia.Shapes.Simple.Buttons.FeedBackButtonShape.ReadXElement_cArgs2", "c7ff138c070fa0eca7f7e7e785cd79c9");
        this.methodHashes.Add("ElbeLia.Shapes.Simple.Buttons.FeedBackButtonShape.SetObjectData_cArgs3", "1cd12916b17cb42cba74a294426f2145");
        this.methodHashes.Add("ElbeLia.Shapes.Simple.Buttons.StringTableButtonShape.CreateXElement_cArgs1", "9554f8b6640f12e272b95ae98e6bc5d1");
        this.methodHashes.Add("ElbeLia.Shapes.Simple.Buttons.StringTableButtonShape.GetObjectData_cArgs2", "367610a2404e352b1e3b69efb31ce8c4");
        this.methodHashes.Add("ElbeLia.Shapes.Simple.Buttons.StringTableButtonShape.ReadXElement_cArgs2", "56d437e808aaeb1e8297a4739dd638c0");
        this.methodHashes.Add("ElbeLia.Shapes.Simple.Buttons.StringTableButtonShape.SetObjectData_cArgs3", "f805496f0f1f4136003816e9e7f2a21e");
        // SimulationScene is a root-level type with all four method names, and SetObjectData at
        // three parameters.
        this.methodHashes.Add("ElbeLia.SimulationScene.CreateXElement_cArgs1", "9a8ba863b4b2dfdf1865ec7745c89f76");
        this.methodHashes.Add("ElbeLia.SimulationScene.GetObjectData_cArgs2", "ecc9d448e312aadeaacadb5f731aa34c");
        this.methodHashes.Add("ElbeLia.SimulationScene.ReadXElement_cArgs2", "0d4f0da1d5a93573294d86e1e0e24ccf");
        this.methodHashes.Add("ElbeLia.SimulationScene.SetObjectData_cArgs3", "ab5c24a7a2e770aacaa41ef4a0aea3fd");
        // Under ElbeLia.Slides, the types starting with lowercase "ex" sit between ActionSlide and
        // VideoSlide, again in case-insensitive order. An ordinal sort would move VideoSlide and
        // VideoSlideTime ahead of them.
        this.methodHashes.Add("ElbeLia.Slides.ActionSlide.CreateXElement_cArgs1", "bdfc2692412ada77d14187a77af397e9");
        this.methodHashes.Add("ElbeLia.Slides.ActionSlide.GetObjectData_cArgs2", "02b2bd32851a17c0db3a4f20e3663b4d");
        this.methodHashes.Add("ElbeLia.Slides.ActionSlide.ReadXElement_cArgs2", "ab573cc7d5de04710b01c17c621a1b17");
        this.methodHashes.Add("ElbeLia.Slides.ActionSlide.SetObjectData_cArgs3", "28e58c7305708e6a4aed403741fee0d3");
        this.methodHashes.Add("ElbeLia.Slides.exRecordingSlide.CreateXElement_cArgs1", "e48778930abd9eafd1e45e31a4c93686");
        this.methodHashes.Add("ElbeLia.Slides.exRecordingSlide.GetObjectData_cArgs2", "618e8ce9735452ecd8e3022377cd3da2");
        this.methodHashes.Add("ElbeLia.Slides.exRecordingSlide.ReadXElement_cArgs2", "3c64560daa99c78aa625bdf944b6b421");
        this.methodHashes.Add("ElbeLia.Slides.exRecordingSlide.SetObjectData_cArgs3", "a8ced16bbb0ae9b12ee48147f6049e6e");
        // exSlideBase and exZoomPanSlideBase each record all four method names, with SetObjectData
        // at three parameters.
        this.methodHashes.Add("ElbeLia.Slides.exSlideBase.CreateXElement_cArgs1", "b82a3c2fc9ad2d93296dcba757ece1e9");
        this.methodHashes.Add("ElbeLia.Slides.exSlideBase.GetObjectData_cArgs2", "cf3d6c0fc273571ddcadf8ff6fcabf56");
        this.methodHashes.Add("ElbeLia.Slides.exSlideBase.ReadXElement_cArgs2", "cd41747ffab587446aca29b70cdcbd6d");
        this.methodHashes.Add("ElbeLia.Slides.exSlideBase.SetObjectData_cArgs3", "cedff40b257d8d06d2d22e04ed485d02");
        this.methodHashes.Add("ElbeLia.Slides.exZoomPanSlideBase.CreateXElement_cArgs1", "0262cd4b7c5f0d7294630a3f986e2f47");
        this.methodHashes.Add("ElbeLia.Slides.exZoomPanSlideBase.GetObjectData_cArgs2", "d19a69e9d567ac101127fe63c1c0b966");
        this.methodHashes.Add("ElbeLia.Slides.exZoomPanSlideBase.ReadXElement_cArgs2", "3cad1cec913cd72ddf5d171263ee1a07");
        this.methodHashes.Add("ElbeLia.Slides.exZoomPanSlideBase.SetObjectData_cArgs3", "82a5312fbc1458b338100cfb5119fdd7");
        // VideoSlide is a prefix of VideoSlideTime unless the trailing dot is kept in a search.
        this.methodHashes.Add("ElbeLia.Slides.VideoSlide.CreateXElement_cArgs1", "b2a94acb539e2ebebc591c31f9d3558a");
        this.methodHashes.Add("ElbeLia.Slides.VideoSlide.GetObjectData_cArgs2", "ed8c8e0207f978eb3f5012addc3824c1");
        this.methodHashes.Add("ElbeLia.Slides.VideoSlide.ReadXElement_cArgs2", "a9d1903f57fac3f14f934fdea0b39c08");
        this.methodHashes.Add("ElbeLia.Slides.VideoSlide.SetObjectData_cArgs3", "fc2ea83829b512b25c676581512cbe1b");
        // VideoSlideTime lists CreateXElement, ReadXElement and a three-parameter SetObjectData,
        // but no GetObjectData.
        this.methodHashes.Add("ElbeLia.Slides.VideoSlideTime.CreateXElement_cArgs1", "547f9d4ce1183ee81f56933bc46fee4f");
        this.methodHashes.Add("ElbeLia.Slides.VideoSlideTime.ReadXElement_cArgs2", "2638c3bed4944eec5755fb07e5f54f4b");
        this.methodHashes.Add("ElbeLia.Slides.VideoSlideTime.SetObjectData_cArgs3", "33b8ef242893895a7c1e7c5135d713e0");
        // Story has three entries: a two-parameter CreateXElement, GetObjectData and ReadXElement,
        // with no SetObjectData.
        this.methodHashes.Add("ElbeLia.Story.CreateXElement_cArgs2", "ebdb0af105d9d29264b3240b252156a6");
        this.methodHashes.Add("ElbeLia.Story.GetObjectData_cArgs2", "8fcfa6ce4c3a0f7a9312133cc96cb65f");
        this.methodHashes.Add("ElbeLia.Story.ReadXElement_cArgs2", "60b5b53717ccab89b32bd621b8f2bb4d");
        // ActionSubFrame is a prefix of ActionSubFrameTimeLayerContext, which records only a
        // three-parameter SetObjectData.
        this.methodHashes.Add("ElbeLia.SubFrame.ActionSubFrame.CreateXElement_cArgs1", "3711d68aca3dd4cc8821f0b86d6e9ff2");
        this.methodHashes.Add("ElbeLia.SubFrame.ActionSubFrame.GetObjectData_cArgs2", "9102018f6d5ef06534f780dae8c176f2");
        this.methodHashes.Add("ElbeLia.SubFrame.ActionSubFrame.ReadXElement_cArgs2", "de4bfa5e22afc7d129af4be0c537e701");
        this.methodHashes.Add("ElbeLia.SubFrame.ActionSubFrame.SetObjectData_cArgs3", "9ec7dc1ed01f62e8ea917cd8afefb874");
        this.methodHashes.Add("ElbeLia.SubFrame.ActionSubFrameTimeLayerContext.SetObjectData_cArgs3", "412e4d8aaf5571c2d079ce01a5d7edd6");
        // In "ElbeLia.SubFrame.SubFrame", as with Quiz.Quiz, the type name repeats the namespace
        // segment. Only GetObjectData is recorded for it.
        this.methodHashes.Add("ElbeLia.SubFrame.SubFrame.GetObjectData_cArgs2", "03577d5dab65966fe07c2d0c8a945294");
        // ContextClipboardData, like the table clipboard type, records only a two-parameter
        // CreateXElement and a ReadXElement.
        this.methodHashes.Add("ElbeLia.Timeline.Model.ContextClipboardData.CreateXElement_cArgs2", "11ffa6bd0160e35aa61790d1c48540c5");
        this.methodHashes.Add("ElbeLia.Timeline.Model.ContextClipboardData.ReadXElement_cArgs2", "b5d539b1914e5cb84eb42232ce81b58a");
        // ZoomPanTime has a single entry. "ZoomPanTime" without a dot also prefixes the four
        // ZoomPanTimeLayerContext keys, which carry their own values.
        this.methodHashes.Add("ElbeLia.Timeline.Model.ZoomPanTime.CreateXElement_cArgs1", "70d7303072f6f13d172b440d842b08f3");
        this.methodHashes.Add("ElbeLia.Timeline.Model.ZoomPanTimeLayerContext.CreateXElement_cArgs1", "33d66b12f8c75bdbe4e01a6c6ff75749");
        this.methodHashes.Add("ElbeLia.Timeline.Model.ZoomPanTimeLayerContext.GetObjectData_cArgs2", "e0bfc4e204aabc4b5e14aee2c836e4ad");
        this.methodHashes.Add("ElbeLia.Timeline.Model.ZoomPanTimeLayerContext.ReadXElement_cArgs2", "7a11f115e7568284efc8a7b7766115e4");
        this.methodHashes.Add("ElbeLia.Timeline.Model.ZoomPanTimeLayerContext.SetObjectData_cArgs3", "a4f1f2fe9151d5f5dc24a271bb3a21dc");
        // FlashbackVideoTimeLayerContext has all four method names, with SetObjectData at three
        // parameters.
        this.methodHashes.Add("ElbeLia.Timeline.View.Layers.FlashbackVideoTimeLayerContext.CreateXElement_cArgs1", "18d89fe75180ad09a26e3cf6b1d42699");
        this.methodHashes.Add("ElbeLia.Timeline.View.Layers.FlashbackVideoTimeLayerContext.GetObjectData_cArgs2", "135ca18c4c66633cf78fadcfae97d8c6");
        this.methodHashes.Add("ElbeLia.Timeline.View.Layers.FlashbackVideoTimeLayerContext.ReadXElement_cArgs2", "bb0128e0aca520fa68521b3960aacee6");
        this.methodHashes.Add("ElbeLia.Timeline.View.Layers.FlashbackVideoTimeLayerContext.SetObjectData_cArgs3", "32f2c7734feb82d28180ee6b59f62383");
        // The three translator types under UI.Interaction.FormView each record only GetObjectData
        // with two parameters and SetObjectData with three.
        this.methodHashes.Add("ElbeLia.UI.Interaction.FormView.GridListChoiceTranslator.GetObjectData_cArgs2", "a77da390e891f51f940e11eb3c4d8287");
        this.methodHashes.Add("ElbeLia.UI.Interaction.FormView.GridListChoiceTranslator.SetObjectData_cArgs3", "ad90a765fa950b43aa64bb048741e340");
        this.methodHashes.Add("ElbeLia.UI.Interaction.FormView.GridListInteractionTranslator.GetObjectData_cArgs2", "85bcd6b53c3edea139bcef932af5c172");
        this.methodHashes.Add("ElbeLia.UI.Interaction.FormView.GridListInteractionTranslator.SetObjectData_cArgs3", "83127a532c350d0819cc001e47865ddf");
        this.methodHashes.Add("ElbeLia.UI.Interaction.FormView.InteractionFeedbackItemTranslator.GetObjectData_cArgs2", "6a382915750fa4b57fba2c011d0fdac9");
        this.methodHashes.Add("ElbeLia.UI.Interaction.FormView.InteractionFeedbackItemTranslator.SetObjectData_cArgs3", "a3ea1cd0a87a19587a108786fa1e249f");
        // ZoomPanBounds sorts last among root-level types. Both its CreateXElement and its
        // SetObjectData take two parameters.
        this.methodHashes.Add("ElbeLia.ZoomPanBounds.CreateXElement_cArgs2", "db59cd75c3224abec6152b588db1049d");
        this.methodHashes.Add("ElbeLia.ZoomPanBounds.GetObjectData_cArgs2", "1f4a3bac8e0bbf8e5e051e0cfc13e996");
        this.methodHashes.Add("ElbeLia.ZoomPanBounds.ReadXElement_cArgs2", "bee3402a26bbe2da4754d4e900d91a9c");
        this.methodHashes.Add("ElbeLia.ZoomPanBounds.SetObjectData_cArgs2", "2ea12d0b6f5c9b261c9e7d1d24a6dfea");
    }
}
