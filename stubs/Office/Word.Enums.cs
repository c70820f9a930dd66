// Stand-in for Word's interop (not the real interop; a plain in-memory Word for running the add-in here): enums and event delegates, real values.
namespace Microsoft.Office.Interop.Word
{
    public enum WdParagraphAlignment { wdAlignParagraphLeft = 0, wdAlignParagraphCenter = 1, wdAlignParagraphRight = 2, wdAlignParagraphJustify = 3 }
    public enum WdHeaderFooterIndex { wdHeaderFooterPrimary = 1, wdHeaderFooterFirstPage = 2 }
    public enum WdLineSpacing { wdLineSpaceSingle = 0, wdLineSpace1pt5 = 1, wdLineSpaceDouble = 2, wdLineSpaceMultiple = 5 }
    public enum WdBorderType { wdBorderTop = -1, wdBorderBottom = -3 }
    public enum WdCollapseDirection { wdCollapseEnd = 0, wdCollapseStart = 1 }
    public enum WdColorIndex { wdAuto = 0, wdNoHighlight = 0, wdBlack = 1, wdBlue = 2, wdRed = 6, wdYellow = 7, wdGreen = 11, wdDarkRed = 13, wdGray50 = 15 }
    public enum WdBreakType { wdSectionBreakNextPage = 2, wdPageBreak = 7 }
    public enum WdInformation { wdActiveEndAdjustedPageNumber = 1, wdActiveEndSectionNumber = 2, wdActiveEndPageNumber = 3, wdNumberOfPagesInDocument = 4, wdWithInTable = 12 }
    public enum WdLineStyle { wdLineStyleNone = 0, wdLineStyleSingle = 1 }
    public enum WdLineWidth { wdLineWidth075pt = 6, wdLineWidth100pt = 8, wdLineWidth150pt = 12 }
    public enum WdPageNumberStyle { wdPageNumberStyleArabic = 0, wdPageNumberStyleUppercaseRoman = 1, wdPageNumberStyleLowercaseRoman = 2 }
    public enum WdRulerStyle { wdAdjustNone = 0 }
    public enum WdOrientation { wdOrientPortrait = 0, wdOrientLandscape = 1 }
    public enum WdReplace { wdReplaceNone = 0, wdReplaceOne = 1, wdReplaceAll = 2 }
    public enum WdTabAlignment { wdAlignTabLeft = 0, wdAlignTabCenter = 1, wdAlignTabRight = 2 }
    public enum WdTabLeader { wdTabLeaderSpaces = 0 }
    public enum WdColor { wdColorAutomatic = -16777216, wdColorRed = 255, wdColorSeaGreen = 6723891, wdColorGray50 = 8421504, wdColorGray15 = 14277081, wdColorWhite = 16777215 }
    public enum WdPageNumberAlignment { wdAlignPageNumberLeft = 0, wdAlignPageNumberCenter = 1, wdAlignPageNumberRight = 2 }
    public enum WdStatistic { wdStatisticWords = 0, wdStatisticPages = 2, wdStatisticCharacters = 3, wdStatisticParagraphs = 4, wdStatisticCharactersWithSpaces = 5 }
    public enum WdAutoFitBehavior { wdAutoFitWindow = 2 }
    public enum WdGoToDirection { wdGoToAbsolute = 1 }
    public enum WdGoToItem { wdGoToPage = 1 }
    public enum WdFindWrap { wdFindStop = 0, wdFindContinue = 1 }
    public enum WdCharacterCase { wdLowerCase = 0, wdUpperCase = 1, wdTitleWord = 2, wdTitleSentence = 4 }
    public enum WdUnderline { wdUnderlineNone = 0, wdUnderlineSingle = 1 }
    public enum WdOutlineLevel { wdOutlineLevel1 = 1, wdOutlineLevel2 = 2, wdOutlineLevelBodyText = 10 }
    public enum WdSelectionType { wdSelectionIP = 1, wdSelectionNormal = 2 }
    public enum WdVerticalAlignment { wdAlignVerticalTop = 0, wdAlignVerticalCenter = 1 }
    public enum WdExportCreateBookmarks { wdExportCreateHeadingBookmarks = 1 }
    public enum WdExportFormat { wdExportFormatPDF = 17 }
    public enum WdExportItem { wdExportDocumentContent = 0 }
    public enum WdExportOptimizeFor { wdExportOptimizeForPrint = 0 }
    public enum WdExportRange { wdExportAllDocument = 0 }
    public enum WdFieldType { wdFieldPage = 33 }
    public enum WdReferenceType { wdRefTypeHeading = 1 }
    public enum WdTextureIndex { wdTextureNone = 0 }
    public enum WdRevisionType { wdRevisionInsert = 1, wdRevisionDelete = 2 }
    public enum WdCompareDestination { wdCompareDestinationOriginal = 0, wdCompareDestinationRevised = 1, wdCompareDestinationNew = 2 }
    public enum WdGranularity { wdGranularityWordLevel = 1 }
    public enum WdSaveOptions { wdDoNotSaveChanges = 0 }
    public enum WdBuiltinStyle { wdStyleNormal = -1, wdStyleHeading1 = -2, wdStyleHeading2 = -3, wdStyleHeading3 = -4, wdStyleHeading4 = -5, wdStyleHeading5 = -6 }

    public delegate void ApplicationEvents4_DocumentOpenEventHandler(Document Doc);
    public delegate void ApplicationEvents4_NewDocumentEventHandler(Document Doc);
    public delegate void ApplicationEvents4_DocumentBeforeCloseEventHandler(Document Doc, ref bool Cancel);
    public delegate void ApplicationEvents4_WindowSelectionChangeEventHandler(Selection Sel);
}
