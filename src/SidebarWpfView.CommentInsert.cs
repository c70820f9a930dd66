/*
 * Supplies the sidebar with a lazily built catalog of ambiguous words, each with named senses,
 * clue strings and synonyms, and handles two Word actions: redoing the last undone edit and
 * inserting a comment. The catalog is built once, on the first read of PolysemyCatalog, from
 * strings fetched with App.L, and that same list is handed to every later caller. The redo handler
 * tries the active document's Redo first and then a late-bound fallback, and it reports the
 * outcome in rewriteStatusTextBlock. The insert-comment path reads bnk's text, cuts out the part
 * between prompt markers when they are present, rejects empty text, and passes the rest to
 * InternalInsertComment, which anchors a Word comment on the current selection. Neither Word
 * action does anything when no Word application or open document is available.
 */
using System;
using System.Collections.Generic;
using Word = Microsoft.Office.Interop.Word;
using System.Windows.Controls;
using WinForms = System.Windows.Forms;
using AsistenSkripsi;

namespace AsistenSkripsi.TaskPane
{
    public partial class SidebarWpfView : UserControl
    {
        // Data Poliglosia Sektoral (Pola Polisemi Word Sense Disambiguation) untuk Skripsi Informatika
        public static List<WsdPolyWord> PolysemyCatalog
        {
            get
            {
                // The list is built only while cachedPolywords is null, so every call after the
                // first returns the same instance without fetching any strings. Anything a caller
                // adds to or removes from the returned list therefore changes what every later
                // caller sees. The strings App.L returned at first access are kept for the life of
                // the cache.
                if (cachedPolywords == null)
                {
                    // The entries keep their insertion order, so the catalog lists bias, label,
                    // field, class, live, value, drift and model, in that order. Bias has three
                    // senses and each of the other seven words has two.
                    cachedPolywords = new List<WsdPolyWord>();

                    var wordBias = new WsdPolyWord(App.L("poli_word_bias"));
                    // Sense lists differ in size. Here the first sense has 23 clues and the second
                    // has 18, while the third sense has only 5. Code that scores senses by
                    // counting clue matches should not assume the lists are the same length.
                    wordBias.Senses.Add(new WsdSenseDef 
                    { 
                        Name = App.L("poli_word_bias_s1"), 
                        Clues = new[] { App.L("poli_word_bias_s1_c1"), App.L("poli_word_bias_s1_c2"), App.L("poli_word_bias_s1_c3"), App.L("poli_word_bias_s1_c4"), App.L("poli_word_bias_s1_c5"), App.L("poli_word_bias_s1_c6"), App.L("poli_word_bias_s1_c7"), App.L("poli_word_bias_s1_c8"), App.L("poli_word_bias_s1_c9"), App.L("poli_word_bias_s1_c10"), App.L("poli_word_bias_s1_c11"), App.L("poli_word_bias_s1_c12"), App.L("poli_word_bias_s1_c13"), App.L("poli_word_bias_s1_c14"), App.L("poli_word_bias_s1_c15"), App.L("poli_word_bias_s1_c16"), App.L("poli_word_bias_s1_c17"), App.L("poli_word_bias_s1_c18"), App.L("poli_word_bias_s1_c19"), App.L("poli_word_bias_s1_c20"), App.L("poli_word_bias_s1_c21"), App.L("poli_word_bias_s1_c22"), App.L("poli_word_bias_s1_c23") }, 
                        Synonyms = new[] { App.L("poli_word_bias_s1_syn1"), App.L("poli_word_bias_s1_syn2"), App.L("poli_word_bias_s1_syn3"), App.L("poli_word_bias_s1_syn4") } 
                    });
                    wordBias.Senses.Add(new WsdSenseDef 
                    { 
                        Name = App.L("poli_word_bias_s2"), 
                        Clues = new[] { App.L("poli_word_bias_s2_c1"), App.L("poli_word_bias_s2_c2"), App.L("poli_word_bias_s2_c3"), App.L("poli_word_bias_s2_c4"), App.L("poli_word_bias_s2_c5"), App.L("poli_word_bias_s2_c6"), App.L("poli_word_bias_s2_c7"), App.L("poli_word_bias_s2_c8"), App.L("poli_word_bias_s2_c9"), App.L("poli_word_bias_s2_c10"), App.L("poli_word_bias_s2_c11"), App.L("poli_word_bias_s2_c12"), App.L("poli_word_bias_s2_c13"), App.L("poli_word_bias_s2_c14"), App.L("poli_word_bias_s2_c15"), App.L("poli_word_bias_s2_c16"), App.L("poli_word_bias_s2_c17"), App.L("poli_word_bias_s2_c18") }, 
                        Synonyms = new[] { App.L("poli_word_bias_s2_syn1"), App.L("poli_word_bias_s2_syn2"), App.L("poli_word_bias_s2_syn3"), App.L("poli_word_bias_s2_syn4") } 
                    });
                    wordBias.Senses.Add(new WsdSenseDef 
                    { 
                        Name = App.L("poli_word_bias_s3"), 
                        Clues = new[] { App.L("poli_word_bias_s3_c1"), App.L("poli_word_bias_s3_c2"), App.L("poli_word_bias_s3_c3"), App.L("poli_word_bias_s3_c4"), App.L("poli_word_bias_s3_c5") }, 
                        Synonyms = new[] { App.L("poli_word_bias_s3_syn1"), App.L("poli_word_bias_s3_syn2"), App.L("poli_word_bias_s3_syn3") } 
                    });
                    cachedPolywords.Add(wordBias);

                    var wordLabel = new WsdPolyWord(App.L("poli_word_label"));
                    // The synonym list of this sense reuses the keys of clues c12 and c11, so
                    // those two strings count both as clues and as synonyms for the first label
                    // sense.
                    wordLabel.Senses.Add(new WsdSenseDef 
                    { 
                        Name = App.L("poli_word_label_s1"), 
                        Clues = new[] { App.L("poli_word_label_s1_c1"), App.L("poli_word_label_s1_c2"), App.L("poli_word_label_s1_c3"), App.L("poli_word_label_s1_c4"), App.L("poli_word_label_s1_c5"), App.L("poli_word_label_s1_c6"), App.L("poli_word_label_s1_c7"), App.L("poli_word_label_s1_c8"), App.L("poli_word_label_s1_c9"), App.L("poli_word_label_s1_c10"), App.L("poli_word_label_s1_c11"), App.L("poli_word_label_s1_c12"), App.L("poli_word_label_s1_c13"), App.L("poli_word_label_s1_c14"), App.L("poli_word_label_s1_c15"), App.L("poli_word_label_s1_c16"), App.L("poli_word_label_s1_c17"), App.L("poli_word_label_s1_c18"), App.L("poli_word_label_s1_c19") }, 
                        Synonyms = new[] { App.L("poli_word_label_s1_c12"), App.L("poli_word_label_s1_c11"), App.L("poli_word_label_s1_syn3"), App.L("poli_word_label_s1_syn4") } 
                    });
                    wordLabel.Senses.Add(new WsdSenseDef 
                    { 
                        Name = App.L("poli_word_label_s2"), 
                        Clues = new[] { App.L("poli_word_label_s2_c1"), App.L("poli_word_label_s2_c2"), App.L("poli_word_label_s2_c3"), App.L("poli_word_label_s2_c4"), App.L("poli_word_label_s2_c5"), App.L("poli_word_label_s2_c6"), App.L("poli_word_label_s2_c7"), App.L("poli_word_label_s2_c8"), App.L("poli_word_label_s2_c9"), App.L("poli_word_label_s2_c10"), App.L("poli_word_label_s2_c11") }, 
                        Synonyms = new[] { App.L("poli_word_label_s2_c3"), App.L("poli_word_label_s2_syn2"), App.L("poli_word_label_s2_syn3") } 
                    });
                    cachedPolywords.Add(wordLabel);

                    // The headword is fetched with the key of clue c17 of the first bias sense.
                    // This word's own text is therefore the same string that serves as a bias
                    // clue, and changing that one entry changes both.
                    var wordField = new WsdPolyWord(App.L("poli_word_bias_s1_c17"));
                    // Half of this sense's clues (bias_s1_c20, c23, c4, c21, c1, c16, c14) are
                    // borrowed from the first bias sense. Editing those entries also shifts how
                    // the bias sense and this sense overlap.
                    wordField.Senses.Add(new WsdSenseDef 
                    { 
                        Name = App.L("poli_word_field_s1"), 
                        Clues = new[] { App.L("poli_word_bias_s1_c20"), App.L("poli_word_bias_s1_c23"), App.L("poli_word_field_s1_c3"), App.L("poli_word_bias_s1_c4"), App.L("poli_word_field_s1_c5"), App.L("poli_word_bias_s1_c21"), App.L("poli_word_field_s1_c7"), App.L("poli_word_bias_s1_c1"), App.L("poli_word_field_s1_c9"), App.L("poli_word_field_s1_c10"), App.L("poli_word_bias_s1_c16"), App.L("poli_word_field_s1_c12"), App.L("poli_word_field_s1_c13"), App.L("poli_word_field_s1_c14"), App.L("poli_word_bias_s1_c14"), App.L("poli_word_field_s1_c16") }, 
                        Synonyms = new[] { App.L("poli_word_field_s1_syn1"), App.L("poli_word_field_s1_syn2"), App.L("poli_word_field_s1_syn3"), App.L("poli_word_field_s1_syn4") } 
                    });
                    wordField.Senses.Add(new WsdSenseDef 
                    { 
                        Name = App.L("poli_word_field_s2"), 
                        Clues = new[] { App.L("poli_word_field_s2_c1"), App.L("poli_word_field_s2_c2"), App.L("poli_word_field_s2_c3"), App.L("poli_word_field_s2_c4"), App.L("poli_word_field_s2_c5"), App.L("poli_word_field_s2_c6"), App.L("poli_word_field_s2_c7"), App.L("poli_word_field_s2_c8"), App.L("poli_word_field_s2_c9"), App.L("poli_word_field_s2_c10"), App.L("poli_word_field_s2_c11") }, 
                        Synonyms = new[] { App.L("poli_word_field_s2_syn1"), App.L("poli_word_field_s2_syn2"), App.L("poli_word_field_s2_syn3") } 
                    });
                    cachedPolywords.Add(wordField);

                    var wordClass = new WsdPolyWord(App.L("poli_word_class"));
                    // The clues include bias_s1_c17, which is also the headword of the field
                    // entry, along with field_s1_c5 and the synonym key field_s1_syn3. These links
                    // tie the first class sense to the field vocabulary.
                    wordClass.Senses.Add(new WsdSenseDef 
                    { 
                        Name = App.L("poli_word_class_s1"), 
                        Clues = new[] { App.L("poli_word_field_s1_c5"), App.L("poli_word_bias_s1_c17"), App.L("poli_word_class_s1_c3"), App.L("poli_word_field_s1_syn3"), App.L("poli_word_class_s1_c5"), App.L("poli_word_class_s1_c6"), App.L("poli_word_class_s1_c7"), App.L("poli_word_class_s1_c8"), App.L("poli_word_class_s1_c9"), App.L("poli_word_class_s1_c10"), App.L("poli_word_class_s1_c11"), App.L("poli_word_class_s1_c12"), App.L("poli_word_class_s1_c13"), App.L("poli_word_class_s1_c14") }, 
                        Synonyms = new[] { App.L("poli_word_class_s1_syn1"), App.L("poli_word_class_s1_syn2"), App.L("poli_word_class_s1_syn3") } 
                    });
                    wordClass.Senses.Add(new WsdSenseDef 
                    { 
                        Name = App.L("poli_word_class_s2"), 
                        Clues = new[] { App.L("poli_word_class_s2_c1"), App.L("poli_word_class_s2_c2"), App.L("poli_word_class_s2_c3"), App.L("poli_word_class_s2_c4"), App.L("poli_word_class_s2_c5"), App.L("poli_word_class_s2_c6"), App.L("poli_word_class_s2_c7"), App.L("poli_word_class_s2_c8"), App.L("poli_word_class_s2_c9"), App.L("poli_word_class_s2_c10"), App.L("poli_word_class_s2_c11") }, 
                        Synonyms = new[] { App.L("poli_word_class_s2_syn1"), App.L("poli_word_class_s2_syn2"), App.L("poli_word_class_s2_syn3") } 
                    });
                    cachedPolywords.Add(wordClass);

                    // The headword reuses the key of clue c6 of the second field sense, so the
                    // same string is both a catalog headword and a clue for another word's sense.
                    var wordLive = new WsdPolyWord(App.L("poli_word_field_s2_c6"));
                    wordLive.Senses.Add(new WsdSenseDef 
                    { 
                        Name = App.L("poli_word_live_s1"), 
                        Clues = new[] { App.L("poli_word_live_s1_c1"), App.L("poli_word_live_s1_c2"), App.L("poli_word_live_s1_c3"), App.L("poli_word_live_s1_c4"), App.L("poli_word_live_s1_c5"), App.L("poli_word_live_s1_c6"), App.L("poli_word_live_s1_c7"), App.L("poli_word_live_s1_c8"), App.L("poli_word_live_s1_c9"), App.L("poli_word_live_s1_c10"), App.L("poli_word_live_s1_c11"), App.L("poli_word_live_s1_c12") }, 
                        Synonyms = new[] { App.L("poli_word_live_s1_syn1"), App.L("poli_word_live_s1_syn2"), App.L("poli_word_live_s1_syn3"), App.L("poli_word_live_s1_syn4") } 
                    });
                    // Clue c4 here is bias_s2_c7, a clue borrowed from the second bias sense. All
                    // other clue keys in this sense are its own.
                    wordLive.Senses.Add(new WsdSenseDef 
                    { 
                        Name = App.L("poli_word_live_s2"), 
                        Clues = new[] { App.L("poli_word_live_s2_c1"), App.L("poli_word_live_s2_c2"), App.L("poli_word_live_s2_c3"), App.L("poli_word_bias_s2_c7"), App.L("poli_word_live_s2_c5"), App.L("poli_word_live_s2_c6"), App.L("poli_word_live_s2_c7"), App.L("poli_word_live_s2_c8"), App.L("poli_word_live_s2_c9"), App.L("poli_word_live_s2_c10") }, 
                        Synonyms = new[] { App.L("poli_word_live_s2_syn1"), App.L("poli_word_live_s2_syn2"), App.L("poli_word_live_s2_syn3") } 
                    });
                    cachedPolywords.Add(wordLive);

                    var wordValue = new WsdPolyWord(App.L("poli_word_value"));
                    // The second clue is bias_s1_c7 from the first bias sense. All other clue keys
                    // in this sense are its own.
                    wordValue.Senses.Add(new WsdSenseDef 
                    { 
                        Name = App.L("poli_word_value_s1"), 
                        Clues = new[] { App.L("poli_word_value_s1_c1"), App.L("poli_word_bias_s1_c7"), App.L("poli_word_value_s1_c3"), App.L("poli_word_value_s1_c4"), App.L("poli_word_value_s1_c5"), App.L("poli_word_value_s1_c6"), App.L("poli_word_value_s1_c7"), App.L("poli_word_value_s1_c8"), App.L("poli_word_value_s1_c9"), App.L("poli_word_value_s1_c10"), App.L("poli_word_value_s1_c11"), App.L("poli_word_value_s1_c12"), App.L("poli_word_value_s1_c13") }, 
                        Synonyms = new[] { App.L("poli_word_value_s1_syn1"), App.L("poli_word_value_s1_syn2"), App.L("poli_word_value_s1_syn3") } 
                    });
                    // The key live_s2_c9 appears both as the first clue and as the first synonym.
                    // The clue list also borrows class_s2_c10, so this sense shares strings with
                    // the live and class entries.
                    wordValue.Senses.Add(new WsdSenseDef 
                    { 
                        Name = App.L("poli_word_value_s2"), 
                        Clues = new[] { App.L("poli_word_live_s2_c9"), App.L("poli_word_class_s2_c10"), App.L("poli_word_value_s2_c3"), App.L("poli_word_value_s2_c4"), App.L("poli_word_value_s2_c5"), App.L("poli_word_value_s2_c6"), App.L("poli_word_value_s2_c7"), App.L("poli_word_value_s2_c8") }, 
                        Synonyms = new[] { App.L("poli_word_live_s2_c9"), App.L("poli_word_value_s2_syn2") } 
                    });
                    cachedPolywords.Add(wordValue);

                    var wordDrift = new WsdPolyWord(App.L("poli_word_drift"));
                    // The third clue reuses bias_s3_c1, the first clue of the third bias sense.
                    wordDrift.Senses.Add(new WsdSenseDef 
                    { 
                        Name = App.L("poli_word_drift_s1"), 
                        Clues = new[] { App.L("poli_word_drift_s1_c1"), App.L("poli_word_drift_s1_c2"), App.L("poli_word_bias_s3_c1"), App.L("poli_word_drift_s1_c4"), App.L("poli_word_drift_s1_c5"), App.L("poli_word_drift_s1_c6"), App.L("poli_word_drift_s1_c7"), App.L("poli_word_drift_s1_c8"), App.L("poli_word_drift_s1_c9"), App.L("poli_word_drift_s1_c10"), App.L("poli_word_drift_s1_c11"), App.L("poli_word_drift_s1_c12") }, 
                        Synonyms = new[] { App.L("poli_word_drift_s1_syn1"), App.L("poli_word_drift_s1_syn2"), App.L("poli_word_drift_s1_syn3"), App.L("poli_word_drift_s1_syn4") } 
                    });
                    wordDrift.Senses.Add(new WsdSenseDef 
                    { 
                        Name = App.L("poli_word_drift_s2"), 
                        Clues = new[] { App.L("poli_word_drift_s2_c1"), App.L("poli_word_drift_s2_c2"), App.L("poli_word_drift_s2_c3"), App.L("poli_word_drift_s2_c4"), App.L("poli_word_drift_s2_c5"), App.L("poli_word_drift_s2_c6"), App.L("poli_word_drift_s2_c7"), App.L("poli_word_drift_s2_c8"), App.L("poli_word_drift_s2_c9") }, 
                        Synonyms = new[] { App.L("poli_word_drift_s2_syn1"), App.L("poli_word_drift_s2_syn2") } 
                    });
                    cachedPolywords.Add(wordDrift);

                    var wordModel = new WsdPolyWord(App.L("poli_word_model"));
                    // Five of the twelve clues are borrowed: field_s1_c3, drift_s1_c9,
                    // field_s2_c1, drift_s1_c12 and drift_s1_c1. This links the first model sense
                    // to both the field and drift entries.
                    wordModel.Senses.Add(new WsdSenseDef 
                    { 
                        Name = App.L("poli_word_model_s1"), 
                        Clues = new[] { App.L("poli_word_field_s1_c3"), App.L("poli_word_drift_s1_c9"), App.L("poli_word_field_s2_c1"), App.L("poli_word_model_s1_c4"), App.L("poli_word_model_s1_c5"), App.L("poli_word_model_s1_c6"), App.L("poli_word_model_s1_c7"), App.L("poli_word_drift_s1_c12"), App.L("poli_word_model_s1_c9"), App.L("poli_word_model_s1_c10"), App.L("poli_word_model_s1_c11"), App.L("poli_word_drift_s1_c1") }, 
                        Synonyms = new[] { App.L("poli_word_model_s1_syn1"), App.L("poli_word_model_s1_syn2"), App.L("poli_word_model_s1_syn3") } 
                    });
                    // The first synonym reuses this sense's own clue key c10, and clue c11 is
                    // borrowed from the second bias sense as bias_s2_c16.
                    wordModel.Senses.Add(new WsdSenseDef 
                    { 
                        Name = App.L("poli_word_model_s2"), 
                        Clues = new[] { App.L("poli_word_model_s2_c1"), App.L("poli_word_model_s2_c2"), App.L("poli_word_model_s2_c3"), App.L("poli_word_model_s2_c4"), App.L("poli_word_model_s2_c5"), App.L("poli_word_model_s2_c6"), App.L("poli_word_model_s2_c7"), App.L("poli_word_model_s2_c8"), App.L("poli_word_model_s2_c9"), App.L("poli_word_model_s2_c10"), App.L("poli_word_bias_s2_c16"), App.L("poli_word_model_s2_c12"), App.L("poli_word_model_s2_c13") }, 
                        Synonyms = new[] { App.L("poli_word_model_s2_c10"), App.L("poli_word_model_s2_syn2"), App.L("poli_word_model_s2_syn3") } 
                    });
                    cachedPolywords.Add(wordModel);
                }
                // The same cached list is returned on every path, including the first call that
                // built it.
                return cachedPolywords;
            }
        }

        /// <summary>
        /// Redoes one step in the active document and reports the result. A missing Word
        /// application or a Word instance with no open documents returns silently and leaves the
        /// status text unchanged.
        /// </summary>
        private void HandleRedoClick()
        {
            Word.Application appWordWpf = TaskPaneAddin.WordApp;
            if (appWordWpf == null || appWordWpf.Documents.Count == 0)
            {
                return;
            }
            // redoSuccess starts false, so any exception in either attempt below leads to the
            // redo_empty message and never to an error dialog.
            bool redoSuccess = false;
            try
            {
                Word.Document activeDocWpf15 = appWordWpf.ActiveDocument;
                // Document.Redo takes its Times argument as a by-reference object, so the count of
                // 1 is boxed into a local first. Its boolean result becomes redoSuccess, which
                // means a false return without an exception also falls through to the fallback.
                object oneTimeWpf2 = 1;
                redoSuccess = activeDocWpf15.Redo(ref oneTimeWpf2);
            }
            catch { }

            if (!redoSuccess)
            {
                try
                {
                    // The fallback is late-bound: both the UndoRecord property and its Redo member
                    // are resolved at run time. If either is absent, the runtime binder throws,
                    // the empty catch swallows the exception, and redoSuccess stays false.
                    // Reaching the next line only means the call did not throw.
                    dynamic undoRecordWpf2 = ((dynamic)appWordWpf).UndoRecord;
                    undoRecordWpf2.Redo();
                    redoSuccess = true;
                }
                catch { }
            }

            if (redoSuccess)
            {
                rewriteStatusTextBlock.Text = App.L("redo_success");
            }
            else
            {
                rewriteStatusTextBlock.Text = App.L("redo_empty");
            }
        }

        /// <summary>
        /// Takes the trimmed text of bnk and, when it contains the text App.Lt gives for
        /// prompt_base, keeps only the part after that marker.
        /// </summary>
        private void HandleInsertCommentClick()
        {
            string promptParam = bnk.Text.Trim();
            if (promptParam.Contains(App.Lt("prompt_base")))
            {
                // Worked example: if the base marker is 6 characters long and starts at index 4,
                // startIdx is 10. The end marker is searched for only from index 10 onward, so a
                // copy of it before the base marker is ignored.
                int startIdx = promptParam.IndexOf(App.Lt("prompt_base")) + App.Lt("prompt_base").Length;
                int endIdx = promptParam.IndexOf(App.Lt("prompt_end_marker"), startIdx);
                // The sidebar marker is tried only when no end marker follows the base marker. If
                // neither is found, endIdx is -1.
                if (endIdx < 0) endIdx = promptParam.IndexOf(App.Lt("prompt_sidebar_marker"), startIdx);
                // The cut happens only when a closing marker lies strictly after startIdx. With
                // endIdx at -1, or with a closing marker right after the base marker (endIdx equal
                // to startIdx), the whole trimmed text is kept, markers included. With startIdx 10
                // and endIdx 18, Substring(10, 8) keeps the eight characters between the markers
                // before trimming.
                if (endIdx > startIdx)
                {
                    promptParam = promptParam.Substring(startIdx, endIdx - startIdx).Trim();
                }
            }

            // This check comes after the extraction, so text between markers that is only
            // whitespace trims to empty and is rejected here. The message box appears before Word
            // is touched, and no comment is added.
            if (string.IsNullOrEmpty(promptParam))
            {
                WinForms.MessageBox.Show(App.L("err_instruction_empty"), App.L("app_title"), WinForms.MessageBoxButtons.OK, WinForms.MessageBoxIcon.Asterisk);
                return;
            }

            InternalInsertComment(promptParam);
        }

        /// <summary>
        /// Anchors commentText as a Word comment on the current selection's range. When no Word
        /// application or document exists, or the selection or its range is null, it returns
        /// without a message and without a status update.
        /// </summary>
        private void InternalInsertComment(string commentText)
        {
            Word.Application appWordWpf2 = TaskPaneAddin.WordApp;
            if (appWordWpf2 == null || appWordWpf2.Documents.Count == 0)
            {
                return;
            }
            try
            {
                Word.Selection selWpf = appWordWpf2.Selection;
                if (selWpf != null && selWpf.Range != null)
                {
                    // Comments.Add takes its text as a by-reference object, so the string is boxed
                    // into a local first.
                    object txtParamWpf = commentText;
                    // The comment is attached to the selection's own range, so it covers whatever
                    // the user currently has selected in the document Word reports as the
                    // application selection.
                    selWpf.Comments.Add(selWpf.Range, ref txtParamWpf);
                    
                    // The status block is null-checked before use, so a missing status control
                    // does not turn a successfully added comment into the warning dialog below.
                    if (this.rewriteStatusTextBlock != null)
                    {
                        this.rewriteStatusTextBlock.Text = App.L("comment_inserted");
                    }
                }
            }
            catch (Exception exWpf)
            {
                // Any failure from Word, including a failure to read the selection, is reported in
                // a warning box with the exception message appended to the err_insert_comment
                // text. No exception leaves this method.
                WinForms.MessageBox.Show(App.L("err_insert_comment") + exWpf.Message, App.L("app_title"), WinForms.MessageBoxButtons.OK, WinForms.MessageBoxIcon.Warning);
            }
        }
    }
}
