/*
 * Shows and manages the comments of the active Word document in the sidebar, and mirrors its
 * track-changes state, working through COM interop via TaskPaneAddin.WordApp. RefreshListKomentar
 * is the central step: it clears panelListKomentar, collects top-level comments, writes totals to
 * lblPendingCount and adds one card per comment built by CreateCommentCard. Card buttons act
 * directly on their captured Word comment and then call RefreshListKomentar again, so the whole
 * list is rebuilt after each change rather than patched in place. The public
 * RestoreSelectedComments and DeleteSelectedComments accept mixed item collections, normalize them
 * through CommentsOf and also finish with a refresh. lblTrackStatus serves as a shared status line
 * for track-revisions, comment-adding and reply-adding messages.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Comment = Microsoft.Office.Interop.Word.Comment;
using Word = Microsoft.Office.Interop.Word;

namespace AsistenSkripsi.TaskPane
{
    public partial class SidebarWpfView : UserControl
    {
        /// <summary>
        /// Mirrors the active document's TrackRevisions flag onto btnToggleTrack and
        /// lblTrackStatus. It returns early when Word is unavailable, no document is open or the
        /// button doesn't exist yet, because ActiveDocument can't be read with zero documents open.
        /// </summary>
        private void UpdateTrackRevisionsStatus()
        {
            var wordApp = TaskPaneAddin.WordApp;
            if (wordApp == null || wordApp.Documents.Count == 0 || btnToggleTrack == null) return;

            // Any COM failure while reading the flag or setting the controls is swallowed, so the
            // button keeps whatever text and background it already had.
            try
            {
                bool isTracking = wordApp.ActiveDocument.TrackRevisions;
                // Each branch sets button text, button background and status label together, so
                // after a successful pass the three always agree.
                if (isTracking)
                {
                    btnToggleTrack.Content = Lich.Common.Loc.Str("sidebar_track_btn_active");
                    btnToggleTrack.Background = new SolidColorBrush(Color.FromRgb(22, 101, 52));
                    UpdateTrackRevisionsLabel(Lich.Common.Loc.Str("sidebar_track_status_active"));
                }
                else
                {
                    btnToggleTrack.Content = Lich.Common.Loc.Str("sidebar_track_btn_inactive");
                    btnToggleTrack.Background = new SolidColorBrush(Color.FromRgb(71, 85, 105));
                    UpdateTrackRevisionsLabel(Lich.Common.Loc.Str("sidebar_track_status_inactive"));
                }
            }
            catch { }
        }

        /// <summary>
        /// The null check lets this run before the label is created; comment and reply messages
        /// also go through here, so a later track-status update overwrites them.
        /// </summary>
        private void UpdateTrackRevisionsLabel(string statusText)
        {
            if (lblTrackStatus != null)
                lblTrackStatus.Text = statusText;
        }

        /// <summary>
        /// Adds a Word comment carrying the given text to the range of the current selection, then
        /// rebuilds the list so the new comment gets its card.
        /// </summary>
        private void ListBtnStartKomentar(string commentText)
        {
            var wordApp = TaskPaneAddin.WordApp;
            if (wordApp == null || wordApp.Documents.Count == 0)
                return;

            try
            {
                var selection = wordApp.Selection;
                if (selection != null && selection.Range != null)
                {
                    var commentRange = selection.Range;
                    // Comments.Add takes the comment text as a by-ref object parameter through
                    // interop, so the string is first placed in an object local.
                    object commentObj = commentText;
                    selection.Comments.Add(commentRange, ref commentObj);
                    
                    // The list is rebuilt from the document instead of appending one card, so
                    // numbering and totals follow Word's own comment order.
                    RefreshListKomentar();
                    UpdateTrackRevisionsLabel(Lich.Common.Loc.Str("sidebar_comment_added"));
                }
            }
            catch (Exception ex)
            {
                // Failures from reading the selection or adding the comment surface as a warning
                // box whose text is the localized prefix followed by the exception message.
                System.Windows.Forms.MessageBox.Show($"{Lich.Common.Loc.Str("sidebar_err_add_comment")}{ex.Message}", Lich.Common.Loc.Str("sidebar_alert_title"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Rebuilds the comment panel from scratch: clears it, handles the no-document and
        /// no-comment cases, filters replies out, counts resolved and unresolved threads, then adds
        /// one card per remaining comment.
        /// </summary>
        private void RefreshListKomentar()
        {
            if (panelListKomentar == null) return;
            // Clearing comes first, so every early return below leaves an empty panel and only a
            // message in lblPendingCount.
            panelListKomentar.Children.Clear();

            var wordApp = TaskPaneAddin.WordApp;
            if (wordApp == null || wordApp.Documents.Count == 0)
            {
                if (lblPendingCount != null) lblPendingCount.Text = Lich.Common.Loc.Str("sidebar_no_active_doc");
                return;
            }

            try
            {
                var doc = wordApp.ActiveDocument;
                // The loop below drops entries that have an Ancestor, so this count can be larger
                // than the number of cards shown.
                int totalComments = doc.Comments.Count;

                if (totalComments == 0)
                {
                    if (lblPendingCount != null) lblPendingCount.Text = Lich.Common.Loc.Str("sidebar_no_comments");
                    // With zero comments the panel gets an italic hint line instead of cards.
                    var emptyText = new TextBlock
                    {
                        Text = Lich.Common.Loc.Str("sidebar_comment_click_hint"),
                        FontStyle = FontStyles.Italic,
                        Foreground = new SolidColorBrush(Color.FromRgb(100, 116, 139)),
                        FontSize = 10.5,
                        Margin = new System.Windows.Thickness(4, 8, 4, 8),
                        TextAlignment = System.Windows.TextAlignment.Center
                    };
                    panelListKomentar.Children.Add(emptyText);
                    return;
                }

                List<Comment> topLevelComments = new List<Comment>();
                // Word collections are 1-based, so the index runs from 1 to Count inclusive.
                for (int i = 1; i <= totalComments; i++)
                {
                    var cmt = doc.Comments[i];
                    try
                    {
                        // A non-null Ancestor marks the comment as a reply inside another thread;
                        // only roots become cards. If reading Ancestor throws, the comment is kept
                        // as top-level.
                        if (cmt.Ancestor != null)
                            continue;
                    }
                    catch { }
                    topLevelComments.Add(cmt);
                }

                // Reached when every comment in the collection is a reply; unlike the zero-comment
                // case, no hint text is added to the panel.
                if (topLevelComments.Count == 0)
                {
                    if (lblPendingCount != null) lblPendingCount.Text = Lich.Common.Loc.Str("sidebar_no_comments");
                    return;
                }

                // A comment whose Done flag can't be read counts as unresolved. Example: five
                // roots, two marked done, gives resolved 2 and unresolved 3.
                int unresolvedCount = 0;
                int resolvedCount = 0;
                for (int i = 0; i < topLevelComments.Count; i++)
                {
                    bool isDone = false;
                    try { isDone = topLevelComments[i].Done; } catch { }
                    if (isDone) resolvedCount++; else unresolvedCount++;
                }

                if (lblPendingCount != null)
                {
                    // Arguments go in the order total, resolved, unresolved, so the localized
                    // format's placeholders {0}, {1}, {2} must mean those values; with the example
                    // above it receives 5, 2, 3.
                    lblPendingCount.Text = string.Format(Lich.Common.Loc.Str("sidebar_total_comments_format"), topLevelComments.Count, resolvedCount, unresolvedCount);
                }

                // Card numbers are 1-based positions in the filtered list, so replies don't use up
                // numbers: roots found at collection indexes 1 and 3 show as 1 and 2.
                for (int i = 0; i < topLevelComments.Count; i++)
                {
                    var cmt = topLevelComments[i];
                    string author = cmt.Author ?? Lich.Common.Loc.Str("sidebar_default_author");
                    // datePart holds the comment's own body text from its Range, while anchorText
                    // comes from Scope, the document text the comment is attached to; each falls
                    // back to a localized placeholder when its range is null.
                    string datePart = cmt.Range != null ? cmt.Range.Text : Lich.Common.Loc.Str("sidebar_no_text");
                    string anchorText = cmt.Scope != null ? cmt.Scope.Text : Lich.Common.Loc.Str("sidebar_no_text");

                    int pendingCount = 0;
                    panelListKomentar.Children.Add(CreateCommentCard(i + 1, author, datePart, anchorText, pendingCount, cmt));
                }
            }
            catch (Exception ex)
            {
                // An exception after some cards were added leaves those cards in place, with the
                // error shown in the count label.
                if (lblPendingCount != null) lblPendingCount.Text = Lich.Common.Loc.Str("sidebar_load_error_prefix") + ex.Message;
            }
        }

        /// <summary>
        /// Builds one card: a header with number, author and status tag, an optional quoted anchor,
        /// the comment body, an optional reply summary, and two rows of action buttons. Every
        /// handler closes over cmt, so each card acts on its own comment until the next refresh
        /// replaces it.
        /// </summary>
        private Border CreateCommentCard(int index, string author, string datePart, string anchorText, int replyCount, Comment cmt)
        {
            var card = new StackPanel();

            // Header: nomor + author + status/tag
            bool isResolved = false;
            // If Done can't be read the card treats the comment as unresolved.
            try { isResolved = cmt.Done; } catch { }

            // Collects each reply's trimmed text, skipping empty texts and any reply whose read
            // throws, and joins them with the localized reply tag as separator. Example: replies
            // "Ok " and "Fixed" give "Ok", the tag, then "Fixed".
            string replyCombinedText = Lich.Common.Loc.Str("sidebar_no_text");
            try {
                if (cmt.Replies != null && cmt.Replies.Count > 0) {
                    var replyTexts = new List<string>();
                    for (int i = 1; i <= cmt.Replies.Count; i++) {
                        try {
                            var r = cmt.Replies[i];
                            string rText = (r.Range != null ? r.Range.Text : Lich.Common.Loc.Str("sidebar_no_text")).Trim();
                            if (!string.IsNullOrEmpty(rText)) replyTexts.Add(rText);
                        } catch {}
                    }
                    if (replyTexts.Count > 0) {
                        replyCombinedText = string.Join(Lich.Common.Loc.Str("sidebar_reply_tag"), replyTexts.ToArray());
                    }
                }
            } catch {}

            // hasReply depends only on replyCombinedText being non-empty; it picks the header tag
            // and decides whether the reply box is drawn.
            bool hasReply = !string.IsNullOrEmpty(replyCombinedText);

            // The star column gives the author all remaining width; the Auto column sizes the tag
            // to its text so it sits at the right edge.
            var headerGrid = new Grid();
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = System.Windows.GridLength.Auto });

            var txtAuthor = new TextBlock
            {
                Text = string.Format(Lich.Common.Loc.Str("sidebar_author_format"), index, author),
                FontWeight = System.Windows.FontWeights.Bold,
                FontSize = 10.5,
                Foreground = new SolidColorBrush(Color.FromRgb(30, 41, 59))
            };
            Grid.SetColumn(txtAuthor, 0);
            headerGrid.Children.Add(txtAuthor);

            var tagBorder = new Border
            {
                CornerRadius = new System.Windows.CornerRadius(3),
                Padding = new System.Windows.Thickness(5, 1, 5, 1),
                Margin = new System.Windows.Thickness(4, 0, 0, 0)
            };
            var tagText = new TextBlock { FontSize = 9, FontWeight = System.Windows.FontWeights.Bold };
            // Tag priority is resolved, then replied, then unreplied, so a resolved thread with
            // replies still shows the resolved tag.
            if (isResolved)
            {
                tagBorder.Background = new SolidColorBrush(Color.FromRgb(220, 252, 231));
                tagBorder.BorderBrush = new SolidColorBrush(Color.FromRgb(134, 239, 172));
                tagBorder.BorderThickness = new System.Windows.Thickness(1);
                tagText.Foreground = new SolidColorBrush(Color.FromRgb(21, 128, 61));
                tagText.Text = Lich.Common.Loc.Str("sidebar_resolved_tag");
            }
            else if (hasReply)
            {
                tagBorder.Background = new SolidColorBrush(Color.FromRgb(219, 234, 254));
                tagBorder.BorderBrush = new SolidColorBrush(Color.FromRgb(147, 197, 253));
                tagBorder.BorderThickness = new System.Windows.Thickness(1);
                tagText.Foreground = new SolidColorBrush(Color.FromRgb(29, 78, 216));
                tagText.Text = Lich.Common.Loc.Str("sidebar_replied_tag");
            }
            else
            {
                tagBorder.Background = new SolidColorBrush(Color.FromRgb(254, 243, 199));
                tagBorder.BorderBrush = new SolidColorBrush(Color.FromRgb(252, 211, 77));
                tagBorder.BorderThickness = new System.Windows.Thickness(1);
                tagText.Foreground = new SolidColorBrush(Color.FromRgb(180, 83, 9));
                tagText.Text = Lich.Common.Loc.Str("sidebar_unreplied_tag");
            }
            tagBorder.Child = tagText;
            Grid.SetColumn(tagBorder, 1);
            headerGrid.Children.Add(tagBorder);

            card.Children.Add(headerGrid);

            // Teks dalam kutip (target seleksinya)
            if (!string.IsNullOrEmpty(anchorText))
            {
                // The quoted anchor box appears only when Scope yielded non-empty text.
                var anchorContainer = new Border
                {
                    Background = new SolidColorBrush(Color.FromRgb(241, 245, 249)),
                    CornerRadius = new System.Windows.CornerRadius(4),
                    Padding = new System.Windows.Thickness(6, 3, 6, 3),
                    Margin = new System.Windows.Thickness(0, 3, 0, 3)
                };
                // Anchor text longer than 70 characters is cut to its first 70 plus "...", so a
                // 100-character selection displays as 73 characters.
                var anchorTxt = new TextBlock
                {
                    Text = string.Format(Lich.Common.Loc.Str("sidebar_anchor_format"), (anchorText.Length > 70 ? anchorText.Substring(0, 70) + "..." : anchorText)),
                    FontStyle = FontStyles.Italic,
                    FontSize = 9.5,
                    Foreground = new SolidColorBrush(Color.FromRgb(71, 85, 105)),
                    TextWrapping = System.Windows.TextWrapping.Wrap
                };
                anchorContainer.Child = anchorTxt;
                card.Children.Add(anchorContainer);
            }

            // Isi Komentar Utama
            var txtContent = new TextBlock
            {
                Text = datePart,
                FontSize = 10.5,
                FontWeight = System.Windows.FontWeights.Medium,
                Foreground = new SolidColorBrush(Color.FromRgb(15, 23, 42)),
                TextWrapping = System.Windows.TextWrapping.Wrap,
                Margin = new System.Windows.Thickness(0, 2, 0, 4)
            };
            card.Children.Add(txtContent);

            if (hasReply)
            {
                var balasContainer = new Border
                {
                    Background = new SolidColorBrush(Color.FromRgb(240, 253, 244)),
                    BorderBrush = new SolidColorBrush(Color.FromRgb(187, 247, 208)),
                    BorderThickness = new System.Windows.Thickness(1),
                    CornerRadius = new System.Windows.CornerRadius(4),
                    Padding = new System.Windows.Thickness(6, 4, 6, 4),
                    Margin = new System.Windows.Thickness(0, 2, 0, 4)
                };
                // The joined reply text is cut at 90 characters plus "...", the same way as the
                // anchor.
                var balasTxt = new TextBlock
                {
                    Text = Lich.Common.Loc.Str("sidebar_reply_prefix") + (replyCombinedText.Length > 90 ? replyCombinedText.Substring(0, 90) + "..." : replyCombinedText),
                    FontSize = 9.5,
                    Foreground = new SolidColorBrush(Color.FromRgb(21, 128, 61)),
                    TextWrapping = System.Windows.TextWrapping.Wrap
                };
                balasContainer.Child = balasTxt;
                card.Children.Add(balasContainer);
            }

            // Tombol Aksi (Navigasi, Balas, Resolve/Lepas Resolve) saja
            var actionGrid = new Grid();
            // Five columns: the three buttons sit in columns 0, 2 and 4, with fixed 4-pixel gaps
            // in 1 and 3, and share the remaining width in the ratio 1 : 1.2 : 0.8.
            actionGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            actionGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4) });
            actionGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1.2, GridUnitType.Star) });
            actionGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4) });
            actionGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.8, GridUnitType.Star) });

            var btnNav = CreateActionButton(Lich.Common.Loc.Str("sidebar_btn_lihat"), "#0369A1");
            btnNav.Click += (s, e) => {
                // Selecting Scope moves Word's selection onto the commented text; any failure is
                // swallowed and the sidebar is left unchanged.
                try { cmt.Scope.Select(); } catch { }
            };
            Grid.SetColumn(btnNav, 0);
            actionGrid.Children.Add(btnNav);

            var btnReply = CreateActionButton(Lich.Common.Loc.Str("sidebar_btn_balas"), "#0369A1");
            btnReply.Click += (s, e) => {
                // A new modal WinForms dialog is built on every click; AcceptButton and
                // CancelButton let Enter and Esc close it with the OK or Cancel result set on
                // those buttons.
                System.Windows.Forms.Form form = new System.Windows.Forms.Form();
                form.Text = Lich.Common.Loc.Str("sidebar_dialog_reply_title");
                form.Width = 380;
                form.Height = 180;
                form.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
                form.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
                form.MaximizeBox = false;
                form.MinimizeBox = false;
                form.BackColor = System.Drawing.Color.FromArgb(248, 250, 252);

                var lblInfo = new System.Windows.Forms.Label { Text = Lich.Common.Loc.Str("sidebar_dialog_reply_prompt"), Left = 15, Top = 15, Width = 340, Font = new System.Drawing.Font("Segoe UI", 9.5f) };
                var txtReply = new System.Windows.Forms.TextBox { Left = 15, Top = 40, Width = 340, Font = new System.Drawing.Font("Segoe UI", 9.5f) };

                var btnOk = new System.Windows.Forms.Button { Text = Lich.Common.Loc.Str("sidebar_btn_ok"), Left = 195, Top = 85, Width = 75, Height = 30, DialogResult = System.Windows.Forms.DialogResult.OK, BackColor = System.Drawing.Color.FromArgb(3, 105, 161), ForeColor = System.Drawing.Color.White, FlatStyle = System.Windows.Forms.FlatStyle.Flat };
                btnOk.FlatAppearance.BorderSize = 0;
                var btnCancel = new System.Windows.Forms.Button { Text = Lich.Common.Loc.Str("sidebar_btn_cancel"), Left = 280, Top = 85, Width = 75, Height = 30, DialogResult = System.Windows.Forms.DialogResult.Cancel, BackColor = System.Drawing.Color.FromArgb(203, 213, 225), ForeColor = System.Drawing.Color.FromArgb(51, 65, 85), FlatStyle = System.Windows.Forms.FlatStyle.Flat };
                btnCancel.FlatAppearance.BorderSize = 0;

                form.AcceptButton = btnOk;
                form.CancelButton = btnCancel;
                form.Controls.Add(lblInfo);
                form.Controls.Add(txtReply);
                form.Controls.Add(btnOk);
                form.Controls.Add(btnCancel);

                // The reply is added only on OK with text that isn't blank or whitespace; the text
                // is trimmed before it reaches Word.
                if (form.ShowDialog() == System.Windows.Forms.DialogResult.OK && !string.IsNullOrWhiteSpace(txtReply.Text))
                {
                    try
                    {
                        // The parent comment's own Range is passed as the reply's range argument.
                        cmt.Replies.Add(cmt.Range, txtReply.Text.Trim());
                        RefreshListKomentar();
                        UpdateTrackRevisionsLabel(Lich.Common.Loc.Str("sidebar_reply_added"));
                    }
                    catch
                    {
                        System.Windows.Forms.MessageBox.Show(Lich.Common.Loc.Str("sidebar_err_reply_add"), Lich.Common.Loc.Str("sidebar_alert_title"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                    }
                }
            };
            Grid.SetColumn(btnReply, 2);
            actionGrid.Children.Add(btnReply);

            var btnResolveToggle = CreateActionButton(Lich.Common.Loc.Str("sidebar_btn_resolve"), "#B45309");
            btnResolveToggle.Click += (s, e) => {
                // Flips Done in both directions, so the same button resolves and reopens while its
                // label stays fixed. The refresh runs even when the flip failed.
                try { cmt.Done = !cmt.Done; } catch { }
                RefreshListKomentar();
            };
            Grid.SetColumn(btnResolveToggle, 4);
            actionGrid.Children.Add(btnResolveToggle);

            card.Children.Add(actionGrid);

            // Baris bawah: Hapus seluruh diskusi (kiri) + Hapus per balasan (kanan)
            var bottomRow = new Grid();
            bottomRow.Margin = new System.Windows.Thickness(0, 4, 0, 0);
            bottomRow.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1.1, GridUnitType.Star) });
            bottomRow.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4) });
            bottomRow.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1.3, GridUnitType.Star) });

            // Label and color are chosen once from isResolved at card build time; both variants
            // delete the whole comment after the same confirmation.
            var btnDelete = CreateActionButton(isResolved ? Lich.Common.Loc.Str("sidebar_btn_del_res") : Lich.Common.Loc.Str("sidebar_btn_del"), isResolved ? "#15803D" : "#DC2626");
            btnDelete.Click += (s, e) => {
                if (System.Windows.Forms.MessageBox.Show(Lich.Common.Loc.Str("sidebar_confirm_del_thread_msg"), Lich.Common.Loc.Str("sidebar_confirm_del_thread_title"), System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
                {
                    try { cmt.Delete(); } catch { }
                    RefreshListKomentar();
                }
            };
            Grid.SetColumn(btnDelete, 0);
            bottomRow.Children.Add(btnDelete);

            var btnDeleteReply = CreateActionButton(Lich.Common.Loc.Str("sidebar_btn_del_reply"), "#DC2626");
            btnDeleteReply.Click += (s, e) => {
                if (System.Windows.Forms.MessageBox.Show(Lich.Common.Loc.Str("sidebar_confirm_del_reply_msg"), Lich.Common.Loc.Str("sidebar_confirm_del_reply_title"), System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
                {
                    // Deletes only the last reply, at index Count. With no replies the index is
                    // out of range; that error is swallowed and the list still refreshes.
                    try { cmt.Replies[cmt.Replies.Count].Delete(); } catch { }
                    RefreshListKomentar();
                }
            };
            Grid.SetColumn(btnDeleteReply, 2);
            bottomRow.Children.Add(btnDeleteReply);

            card.Children.Add(bottomRow);

            return CreateCommentCardBorder(card);
        }

        /// <summary>
        /// Derives a tinted style from one hex color: text in the full color, background at alpha
        /// 25 of 255 and border at alpha 70. Example: "#0369A1" gives R 3, G 105, B 161, so the
        /// background is ARGB(25, 3, 105, 161).
        /// </summary>
        private Button CreateActionButton(string content, string colorHex)
        {
            var btn = new Button
            {
                Content = content,
                FontSize = 9.5,
                FontWeight = System.Windows.FontWeights.SemiBold,
                Padding = new System.Windows.Thickness(4, 3, 4, 3),
            };
            // ColorConverter.ConvertFromString throws on an unparseable string, so colorHex must
            // be a valid color text such as "#RRGGBB".
            var c = (Color)ColorConverter.ConvertFromString(colorHex);
            btn.Background = new SolidColorBrush(Color.FromArgb(25, c.R, c.G, c.B));
            btn.Foreground = new SolidColorBrush(c);
            btn.BorderBrush = new SolidColorBrush(Color.FromArgb(70, c.R, c.G, c.B));
            btn.BorderThickness = new System.Windows.Thickness(1);
            btn.Cursor = System.Windows.Input.Cursors.Hand;
            return btn;
        }


        /// <summary>
        /// Wraps a finished card in a rounded framed border; the 6-pixel bottom margin spaces cards
        /// apart inside the panel.
        /// </summary>
        private Border CreateCommentCardBorder(StackPanel card)
        {
            return new Border
            {
                Background = new SolidColorBrush(Color.FromRgb(248, 250, 252)),
                BorderBrush = new SolidColorBrush(Color.FromRgb(226, 232, 240)),
                BorderThickness = new Thickness(1),
                CornerRadius = new CornerRadius(6),
                Padding = new Thickness(8, 6, 8, 6),
                Margin = new Thickness(0, 0, 0, 6),
                Child = card
            };
        }

        // Comments a macro passes (DocCommentItem, or Word comments themselves) are reopened: marked not done.
        public void RestoreSelectedComments(IEnumerable comments)
        {
            // Each comment's failure is isolated so one comment that can't be changed doesn't stop
            // the rest, and the list is refreshed once after the loop.
            foreach (Word.Comment comment in CommentsOf(comments))
            {
                try { comment.Done = false; } catch { }
            }
            RefreshListKomentar();
        }

        /// <summary>
        /// Deletes every comment the items resolve to, with the same per-item tolerance and a
        /// single refresh at the end.
        /// </summary>
        public void DeleteSelectedComments(IEnumerable comments)
        {
            foreach (Word.Comment comment in CommentsOf(comments))
            {
                try { comment.Delete(); } catch { }
            }
            RefreshListKomentar();
        }

        /// <summary>
        /// Normalizes mixed input: a DocCommentItem contributes its RawComment, a Word.Comment is
        /// taken as is, and any other item or a null RawComment is skipped; null input yields an
        /// empty list. Callers loop over this separate list while changing comments, not over the
        /// items themselves.
        /// </summary>
        private static System.Collections.Generic.List<Word.Comment> CommentsOf(IEnumerable items)
        {
            var list = new System.Collections.Generic.List<Word.Comment>();
            if (items == null) return list;
            foreach (object item in items)
            {
                DocCommentItem docItem = item as DocCommentItem;
                Word.Comment comment = docItem != null ? docItem.RawComment : item as Word.Comment;
                if (comment != null) list.Add(comment);
            }
            return list;
        }
    }
}
