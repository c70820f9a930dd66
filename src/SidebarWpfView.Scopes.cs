using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Word = Microsoft.Office.Interop.Word;

namespace AsistenSkripsi.TaskPane
{
    public partial class SidebarWpfView
    {
        private sealed class ParaphraseNarrationScope
        {
            public bool IsProposal;
            public Word.Range TargetRange;

            public void Apply()
            {
                string system = IsProposal
                    ? "Anda penyunting Kerangka Acuan Kerja (KAK). Parafrasekan paragraf latar belakang berikut dalam bahasa Indonesia baku yang lugas, pertahankan fakta, angka, dasar hukum, dan rujukan. Jawab hanya dengan paragraf hasil parafrase."
                    : "Anda penyunting skripsi. Parafrasekan paragraf pendahuluan berikut dalam bahasa Indonesia akademik baku (PUEBI), pertahankan fakta, angka, dan sitasi (Nama, Tahun). Jawab hanya dengan paragraf hasil parafrase.";
                for (int i = 1; i <= TargetRange.Paragraphs.Count; i++)
                {
                    Word.Range paragraph = TargetRange.Paragraphs[i].Range;
                    string text = (paragraph.Text ?? string.Empty).TrimEnd('\r', '\a', '\f');
                    if (text.Trim().Length < 60 || IsStructuralHeading(text.Trim())) continue;
                    string result = System.Threading.Tasks.Task.Run(() => PintasLicenseManager.CallAiAsync(text, system, 60000)).GetAwaiter().GetResult();
                    result = (result ?? string.Empty).Replace("\r\n", " ").Replace("\n", " ").Trim();
                    if (result.Length == 0) continue;
                    Word.Range body = paragraph.Duplicate;
                    body.End = body.Start + text.Length;
                    body.Text = result;
                }
            }
        }

        private sealed class CaptionScope
        {
            public Word.Document Document;
            public Word.Selection Selection;
            public bool IsTable;
            public string Label;
            public int ChapterNumber;
            public int NextNumber;
            public string CaptionText;

            public void Insert()
            {
                new CaptionInsertion
                {
                    document = Document,
                    selection = Selection,
                    label = Label,
                    chapterNumber = ChapterNumber,
                    itemNumber = NextNumber,
                    captionText = CaptionText,
                    isBelow = !IsTable
                }.Insert();
            }
        }

        private sealed class PageSetupScope
        {
            public Word.Document Document;
            public Word.Selection Selection;
            public Word.Application Application;

            public void Apply()
            {
                foreach (Word.Section section in Document.Sections)
                {
                    Word.PageSetup setup = section.PageSetup;
                    bool landscape = setup.Orientation == Word.WdOrientation.wdOrientLandscape;
                    setup.PageWidth = Application.CentimetersToPoints(landscape ? 29.7f : 21f);
                    setup.PageHeight = Application.CentimetersToPoints(landscape ? 21f : 29.7f);
                    setup.HeaderDistance = Application.CentimetersToPoints(1.75f);
                    setup.FooterDistance = Application.CentimetersToPoints(1.75f);
                }
                new MarginState { Context = new CommandContext { Application = Application, Document = Document, CommandMessage = string.Empty }, Top = 4f, Left = 4f, Right = 3f, Bottom = 3f }.Apply();
            }
        }

        private sealed class PageNumberingScope
        {
            public Word.Document Document;
            public Word.Application Application;
            public int StartNumber;
            public bool UsedFallback;

            public void Apply()
            {
                UsedFallback = true;
                foreach (Word.Paragraph paragraph in Document.Paragraphs)
                {
                    if (Regex.IsMatch((paragraph.Range.Text ?? string.Empty).Trim(), azm.ben.aVw(), RegexOptions.IgnoreCase))
                    {
                        UsedFallback = false;
                        break;
                    }
                }
                var setup = new PageNumberingSetup { document = Document, application = Application };
                setup.Apply();
                if (setup.bodySection > 1 && setup.bodySection <= Document.Sections.Count)
                {
                    Word.Section body = Document.Sections[setup.bodySection];
                    body.Footers[Word.WdHeaderFooterIndex.wdHeaderFooterFirstPage].PageNumbers.StartingNumber = StartNumber;
                }
            }
        }

        private sealed class EmptyParagraphCleanupScope
        {
            public Word.Document Document;
            public int RemovedCount;

            public void Apply()
            {
                var cleanup = new EmptyParagraphCleanup { document = Document };
                cleanup.Apply();
                RemovedCount = cleanup.removedCount;
            }
        }

        private sealed class HeadingFormattingScope
        {
            public Word.Document Document;
            public Word.Selection Selection;
            public Word.Application Application;

            public void Apply()
            {
                int chapters = 0, sections = 0, subsections = 0;
                ApplyHeadingStyles(Application, Document, ref chapters, ref sections, ref subsections);
            }
        }

        private sealed class TableFormattingScope
        {
            public Word.Document Document;
            public Word.Selection Selection;

            public void Apply()
            {
                Word.Tables tables = Selection != null && Selection.Tables.Count > 0 ? Selection.Tables : Document.Tables;
                for (int i = 1; i <= tables.Count; i++)
                {
                    new AcademicTableFormatter { table = tables[i] }.Run();
                }
            }
        }

        private sealed class ImageFormattingScope
        {
            public Word.Document Document;
            public Word.Selection Selection;
            public bool SelectionOnly;
            public int FormattedCount;

            public void Apply()
            {
                Word.Paragraphs paragraphs = SelectionOnly && Selection != null ? Selection.Range.Paragraphs : Document.Paragraphs;
                for (int i = 1; i <= paragraphs.Count; i++)
                {
                    Word.Paragraph caption = paragraphs[i];
                    if (!Regex.IsMatch((caption.Range.Text ?? string.Empty).Trim(), @"^(Gambar|Figure|Grafik)\s+[\dIVX]+([.\-]\d+)*", RegexOptions.IgnoreCase)) continue;
                    Word.Paragraph figure = caption.Previous();
                    if (figure != null && (figure.Range.Text ?? string.Empty).Trim().Length <= 1)
                    {
                        Word.ParagraphFormat format = figure.Range.ParagraphFormat;
                        format.Alignment = Word.WdParagraphAlignment.wdAlignParagraphCenter;
                        format.LineSpacingRule = Word.WdLineSpacing.wdLineSpaceSingle;
                        format.FirstLineIndent = 0f;
                        format.LeftIndent = 0f;
                        format.SpaceBefore = 12f;
                        format.SpaceAfter = 0f;
                    }
                    Word.ParagraphFormat captionFormat = caption.Range.ParagraphFormat;
                    captionFormat.Alignment = Word.WdParagraphAlignment.wdAlignParagraphCenter;
                    captionFormat.FirstLineIndent = 0f;
                    captionFormat.LeftIndent = 0f;
                    captionFormat.SpaceAfter = 12f;
                    FormattedCount++;
                }
            }
        }

        private sealed class AbbreviationListScope
        {
            public Word.Document Document;
            public Word.Selection Selection;
            public Word.Application Application;
            public Dictionary<string, string> Expansions;
            public List<string> Abbreviations;
            public int Count;

            public void Apply()
            {
                Word.Range range = Selection != null ? Selection.Range : Document.Content;
                range.Collapse(Selection != null ? Word.WdCollapseDirection.wdCollapseStart : Word.WdCollapseDirection.wdCollapseEnd);
                var lines = new System.Text.StringBuilder("DAFTAR SINGKATAN");
                foreach (string abbreviation in Abbreviations)
                {
                    string expansion;
                    lines.Append('\r').Append(abbreviation).Append('\t').Append(": ").Append(Expansions.TryGetValue(abbreviation, out expansion) ? expansion : "....................");
                }
                range.Text = lines.ToString() + "\r";
                range.Font.Name = azm.ben.di();
                range.Font.Size = 12f;
                range.Font.Bold = 0;
                range.ParagraphFormat.Alignment = Word.WdParagraphAlignment.wdAlignParagraphLeft;
                range.ParagraphFormat.LineSpacingRule = Word.WdLineSpacing.wdLineSpace1pt5;
                range.ParagraphFormat.FirstLineIndent = 0f;
                range.ParagraphFormat.SpaceBefore = 0f;
                range.ParagraphFormat.SpaceAfter = 0f;
                range.ParagraphFormat.TabStops.ClearAll();
                range.ParagraphFormat.TabStops.Add(Application.CentimetersToPoints(3f), Word.WdTabAlignment.wdAlignTabLeft, Word.WdTabLeader.wdTabLeaderSpaces);
                Word.Range title = range.Paragraphs[1].Range;
                title.Font.Bold = 1;
                title.ParagraphFormat.Alignment = Word.WdParagraphAlignment.wdAlignParagraphCenter;
                title.ParagraphFormat.SpaceAfter = 12f;
            }
        }

        private sealed class TableOfContentsScope
        {
            public Word.Document Document;
            public Word.Selection Selection;

            public void Apply()
            {
                if (Document.TablesOfContents.Count > 0) CurrentView.UpdateAndFormatTablesOfContents(Document);
                else CurrentView.AddTableOfContents(Document, Selection);
            }
        }

        private sealed class FootnoteScope
        {
            public Word.Document Document;
            public Word.Application Application;
            public int Count;

            public void Apply()
            {
                new FootnoteFormatting { document = Document, application = Application, footnoteCount = Count }.Apply();
            }
        }

        private sealed class BibliographyScope
        {
            public Word.Application Application;
            public Word.Range TargetRange;
            public int FormattedCount;

            public void Apply()
            {
                FormattedCount = FormatBibliographyEntries(Application, TargetRange);
            }
        }

        private sealed class CoverFormattingScope
        {
            public Word.Document Document;
            public Word.Selection Selection;
            public Word.Application Application;

            public void Apply()
            {
                Word.Range cover = Selection != null && (Selection.Text ?? string.Empty).Trim().Length > 2 ? Selection.Range : CoverRange(Document);
                cover.Font.Name = azm.ben.di();
                cover.Font.ColorIndex = Word.WdColorIndex.wdBlack;
                cover.ParagraphFormat.Alignment = Word.WdParagraphAlignment.wdAlignParagraphCenter;
                cover.ParagraphFormat.FirstLineIndent = 0f;
                cover.ParagraphFormat.LeftIndent = 0f;
                cover.ParagraphFormat.LineSpacingRule = Word.WdLineSpacing.wdLineSpaceSingle;
                bool titleDone = false;
                for (int i = 1; i <= cover.Paragraphs.Count; i++)
                {
                    Word.Range line = cover.Paragraphs[i].Range;
                    string text = (line.Text ?? string.Empty).Trim();
                    if (text.Length == 0) continue;
                    line.Font.Size = 12f;
                    line.Font.Bold = 1;
                    if (!titleDone && text.Length > 15)
                    {
                        line.Case = Word.WdCharacterCase.wdUpperCase;
                        line.Font.Size = 14f;
                        line.ParagraphFormat.SpaceAfter = 24f;
                        titleDone = true;
                    }
                }
                Word.Section section = cover.Sections[1];
                section.PageSetup.DifferentFirstPageHeaderFooter = -1;
                section.Headers[Word.WdHeaderFooterIndex.wdHeaderFooterFirstPage].Range.Text = string.Empty;
                section.Footers[Word.WdHeaderFooterIndex.wdHeaderFooterFirstPage].Range.Text = string.Empty;
            }
        }

        private sealed class SpacingCleanupScope
        {
            public Word.Document Document;
            public int FixedCount;

            public void Apply()
            {
                var normalization = new TextNormalization { document = Document };
                normalization.Apply();
                var repeats = new CollapseRepeatsState { Context = new CommandContext { Document = Document } };
                repeats.Run();
                FixedCount = normalization.replacedCount + (repeats.Passes > 0 ? 1 : 0);
            }
        }
    }
}
