using System;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Diagnostics;
using System.Windows.Input;
using Word = Microsoft.Office.Interop.Word;

namespace AsistenSkripsi.TaskPane
{
    public partial class SidebarWpfView : UserControl
    {
        private async void GenerateTopicSuggestions()
        {
            string field = (bkz != null) && (bkz.SelectedItem != null) ? bkz.SelectedItem.ToString() : azm.ben.apB();
            string level = (bla != null) && (bla.SelectedItem != null) ? bla.SelectedItem.ToString() : azm.ben.apb();
            string method = (blb != null) && (blb.SelectedItem != null) ? blb.SelectedItem.ToString() : azm.ben.apC();
            string interest = blc != null ? blc.Text.Trim() : azm.ben.aK();
            blf.Text = azm.ben.apc();
            ble.Visibility = Visibility.Visible;
            ble.IsIndeterminate = true;
            blg.Text = azm.ben.apD();
            Stopwatch stopwatch = Stopwatch.StartNew();
            string prompt = string.Format(azm.ben.apd(), new object[] {
                field,
                method,
                level,
                string.IsNullOrEmpty(interest) ? azm.ben.apE() : interest
            });
            string systemPrompt = azm.ben.ape();

            try
            {
                string result = await Task.Run(() => A(prompt, systemPrompt, 90000, null));
                stopwatch.Stop();

                if (string.IsNullOrWhiteSpace(result))
                {
                    blg.Text = azm.ben.apF();
                    blf.Text = azm.ben.apf();
                }
                else
                {
                    blg.Text = result.Trim();
                    blf.Text = string.Format(azm.ben.apG(), stopwatch.Elapsed.TotalSeconds);
                }
            }
            catch (Exception ex)
            {
                stopwatch.Stop();
                blg.Text = azm.ben.aLZ() + ex.Message;
                blf.Text = azm.ben.apg();
            }
            finally
            {
                ble.Visibility = Visibility.Collapsed;
                ble.IsIndeterminate = false;
            }
        }

        private async void GenerateFromInput()
        {
            string input = bld != null ? bld.Text.Trim() : azm.ben.aK();
            if (string.IsNullOrEmpty(input))
            {
                System.Windows.Forms.MessageBox.Show(azm.ben.apH(), azm.ben.ab(), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                return;
            }
            string field = (bkz != null) && (bkz.SelectedItem != null) ? bkz.SelectedItem.ToString() : azm.ben.KX();
            string method = (blb != null) && (blb.SelectedItem != null) ? blb.SelectedItem.ToString() : azm.ben.apC();
            blf.Text = azm.ben.aph();
            ble.Visibility = Visibility.Visible;
            ble.IsIndeterminate = true;
            blg.Text = azm.ben.apI();
            Stopwatch stopwatch = Stopwatch.StartNew();
            string prompt = string.Format(azm.ben.api(), input, field, method);
            string systemPrompt = azm.ben.apJ();

            try
            {
                string result = await Task.Run(() => A(prompt, systemPrompt, 90000, null));
                stopwatch.Stop();

                if (string.IsNullOrWhiteSpace(result))
                {
                    blg.Text = azm.ben.apj();
                    blf.Text = azm.ben.apK();
                }
                else
                {
                    blg.Text = result.Trim();
                    blf.Text = string.Format(azm.ben.apk(), stopwatch.Elapsed.TotalSeconds);
                }
            }
            catch (Exception ex)
            {
                stopwatch.Stop();
                blg.Text = azm.ben.aLZ() + ex.Message;
                blf.Text = azm.ben.apg();
            }
            finally
            {
                ble.Visibility = Visibility.Collapsed;
                ble.IsIndeterminate = false;
            }
        }

        private sealed partial class bbp
        {
            public void B(object sender, RoutedEventArgs e)
            {
                System.Windows.Forms.DialogResult result;
                result = System.Windows.Forms.MessageBox.Show(azm.ben.aPp(), azm.ben.aPQ(), System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question);
                if (result == System.Windows.Forms.DialogResult.Yes)
                {
                    try
                    {
                        cbj.Delete();
                        cbg.w();
                    }
                    catch (Exception ex)
                    {
                        System.Windows.Forms.MessageBox.Show(azm.ben.aPq() + ex.Message, azm.ben.ab(), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                    }
                }
            }

            public void b(object sender, RoutedEventArgs e)
            {
                try
                {
                    cbj.Done = !cbe;
                    cbg.w();
                }
                catch (Exception ex)
                {
                    System.Windows.Forms.MessageBox.Show(azm.ben.aPR() + ex.Message, azm.ben.ab(), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                }
            }

            public void C(object sender, RoutedEventArgs e)
            {
                using (DialogInputTeks dialog = new DialogInputTeks(azm.ben.aPr(), azm.ben.aPS(), azm.ben.aPs(), azm.ben.aPT(), cbf))
                {
                    if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK && !string.IsNullOrEmpty(dialog.InputValue))
                    {
                        try
                        {
                            object replyText = dialog.InputValue.Trim();
                            cbj.Replies.Add(cbj.Scope, ref replyText);
                            try
                            {
                                cbj.Done = true;
                            }
                            catch
                            {
                            }
                            cbg.w();
                        }
                        catch (Exception ex)
                        {
                            System.Windows.Forms.MessageBox.Show(azm.ben.aPt() + ex.Message, azm.ben.ab(), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                        }
                    }
                }
            }
        }

        private sealed class bbq
        {
            public TextBlock cbk;
            public SidebarWpfView cbl;
            public bbq()
            {
            }

            public void A(object sender, TextChangedEventArgs e)
            {
                cbk.Visibility = string.IsNullOrEmpty(cbl.bkj.Text) ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        private sealed class bbr
        {
            public SidebarWpfView cbm;
            public int cbn;
            public bbr()
            {
            }

            public void A(object sender, MouseButtonEventArgs e)
            {
                cbm.B(cbn);
                e.Handled = true;
            }
        }

        private sealed class bbs
        {
            public Border cbo;
            public SidebarWpfView cbp;
            public string cbq;
            public bbs()
            {
            }

            public void A(object sender, System.Windows.Input.MouseEventArgs e)
            {
                cbo.Background = new SolidColorBrush(System.Windows.Media.Color.FromRgb(224, 231, 255));
                cbo.BorderBrush = new SolidColorBrush(System.Windows.Media.Color.FromRgb(165, 180, 252));
            }

            public void a(object sender, System.Windows.Input.MouseEventArgs e)
            {
                cbo.Background = new SolidColorBrush(System.Windows.Media.Color.FromRgb(241, 245, 249));
                cbo.BorderBrush = new SolidColorBrush(System.Windows.Media.Color.FromRgb(226, 232, 240));
            }

            public void A(object sender, System.Windows.Input.MouseButtonEventArgs e)
            {
                if (cbp.bkj != null)
                {
                    cbp.bkj.Text = cbq;
                    cbp.bkj.Focus();
                    cbp.bkj.SelectAll();
                }
                e.Handled = true;
            }
        }

        private sealed class bbt
        {
            public SidebarWpfView A;
            public Action cbr;
            public bbt()
            {
            }
        }

        private sealed class bbu
        {
            public bbt cbs;
            public Border cbt;
            public bbu()
            {
            }

            public void A()
            {
                try
                {
                    cbs.cbr();
                    cbs.A.A(cbt, azm.ben.aPU());
                }
                catch (Exception ex)
                {
                    System.Windows.Forms.MessageBox.Show(azm.ben.aPu() + ex.Message, azm.ben.ab(), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                }
            }
        }

        private sealed class bbv
        {
            public Border cbu;
            public Action cbv;
            public bbv()
            {
            }

            public void A(object sender, System.Windows.Input.MouseEventArgs e)
            {
                if (cbu.Cursor == System.Windows.Input.Cursors.Hand)
                {
                    cbu.Opacity = 0.88;
                }
            }

            public void a(object sender, System.Windows.Input.MouseEventArgs e)
            {
                cbu.Opacity = 1.0;
            }

            public void A(object sender, System.Windows.Input.MouseButtonEventArgs e)
            {
                if (cbu.Cursor != System.Windows.Input.Cursors.Hand)
                {
                    return;
                }
                e.Handled = true;

                if (cbv != null)
                {
                    cbv();
                }
            }
        }

        private sealed class bbw
        {
            public SidebarWpfView A;
            public string cbw;
            public bbw()
            {
            }
        }

        private sealed class bbx
        {
            public bbw cbx;
            public Border cby;
            public Border cbz;
            public bbx()
            {
            }

            public void A()
            {
                try
                {
                    cbx.A.A(azm.ben.aPV(), new Action(this.B));
                    cbx.A.A(cby, azm.ben.aPv());
                }
                catch (Exception ex)
                {
                    System.Windows.Forms.MessageBox.Show(azm.ben.aPW() + ex.Message, azm.ben.ab(), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                }
            }

            public void a()
            {
                try
                {
                    System.Windows.Clipboard.SetText(cbx.cbw);
                    cbx.A.A(cbz, azm.ben.aPw());
                }
                catch
                {
                }
            }

            public void B()
            {
                Microsoft.Office.Interop.Word.Application wordApp = TaskPaneAddin.WordApp;
                if ((wordApp != null) && (wordApp.Selection != null))
                {
                    cbx.A.B(wordApp.Selection, cbx.cbw, false);
                }
            }
        }

        private sealed class bby
        {
            public bbx cca;
            public bbw ccb;
            public Border ccc;
            public bby()
            {
            }

            public void A()
            {
                try
                {
                    ccb.A.A(azm.ben.aPX(), new Action(this.a));
                    ccb.A.A(ccc, azm.ben.aPx());
                }
                catch (Exception ex)
                {
                    System.Windows.Forms.MessageBox.Show(azm.ben.aPY() + ex.Message, azm.ben.ab(), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                }
            }

            public void a()
            {
                Microsoft.Office.Interop.Word.Application wordApp = TaskPaneAddin.WordApp;
                if ((wordApp != null) && (wordApp.Selection != null))
                {
                    ccb.A.B(wordApp.Selection, ccb.cbw, true);
                }
            }
        }

        private sealed class bbz
        {
            public Border ccd;
            public SidebarWpfView cce;
            public string ccf;
            public string a;
            public bbz()
            {
            }

            public void A()
            {
                try
                {
                    System.Windows.Clipboard.SetText(!string.IsNullOrEmpty(a) ? a : ccf);
                    cce.A(ccd, azm.ben.aPw());
                }
                catch
                {
                }
            }
        }

        private sealed class bca
        {
            public bbz ccg;
            public Border cch;
            public bca()
            {
            }

            public void A()
            {
                try
                {
                    ccg.cce.A(azm.ben.aPy(), new Action(this.a));
                    ccg.cce.A(cch, azm.ben.aPZ());
                }
                catch (Exception ex)
                {
                    System.Windows.Forms.MessageBox.Show(azm.ben.aPz() + ex.Message, azm.ben.ab(), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                }
            }

            public void a()
            {
                Microsoft.Office.Interop.Word.Application wordApp = TaskPaneAddin.WordApp;
                if ((wordApp != null) && (wordApp.Selection != null))
                {
                    ccg.cce.B(wordApp.Selection, ccg.a, false);
                }
            }
        }

        private sealed class bcb
        {
            public bca cci;
            public bbz ccj;
            public Border cck;
            public bcb()
            {
            }

            public void A()
            {
                try
                {
                    ccj.cce.A(azm.ben.apA(), new Action(this.a));
                    ccj.cce.A(cck, azm.ben.aPx());
                }
                catch (Exception ex)
                {
                    System.Windows.Forms.MessageBox.Show(azm.ben.apa() + ex.Message, azm.ben.ab(), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                }
            }

            public void a()
            {
                Microsoft.Office.Interop.Word.Application wordApp = TaskPaneAddin.WordApp;
                if ((wordApp != null) && (wordApp.Selection != null))
                {
                    ccj.cce.B(wordApp.Selection, ccj.a, true);
                }
            }
        }

        private sealed class bcc
        {
            public TextBlock ccl;
            public TextBlock ccm;
            public SidebarWpfView ccn;
            public bcc()
            {
            }

            public void A(object sender, MouseButtonEventArgs e)
            {
                ccn.bll = 0;
                ccn.blj.Visibility = Visibility.Visible;
                ccn.blk.Visibility = Visibility.Collapsed;
                ccn.blh.Background = new SolidColorBrush(System.Windows.Media.Color.FromRgb(238, 242, 255));
                ccn.blh.BorderBrush = new SolidColorBrush(System.Windows.Media.Color.FromRgb(99, 102, 241));
                ccn.blh.BorderThickness = new Thickness(1.5);
                ccl.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromRgb(67, 56, 202));
                ccl.FontWeight = FontWeights.SemiBold;
                ccn.bli.Background = new SolidColorBrush(System.Windows.Media.Color.FromRgb(248, 250, 252));
                ccn.bli.BorderBrush = new SolidColorBrush(System.Windows.Media.Color.FromRgb(226, 232, 240));
                ccn.bli.BorderThickness = new Thickness(1);
                ccm.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromRgb(100, 116, 139));
                ccm.FontWeight = FontWeights.Medium;
            }

            public void a(object sender, MouseButtonEventArgs e)
            {
                ccn.bll = 1;
                ccn.blj.Visibility = Visibility.Collapsed;
                ccn.blk.Visibility = Visibility.Visible;
                ccn.bli.Background = new SolidColorBrush(System.Windows.Media.Color.FromRgb(240, 249, 255));
                ccn.bli.BorderBrush = new SolidColorBrush(System.Windows.Media.Color.FromRgb(2, 132, 199));
                ccn.bli.BorderThickness = new Thickness(1.5);
                ccm.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromRgb(3, 105, 161));
                ccm.FontWeight = FontWeights.SemiBold;
                ccn.blh.Background = new SolidColorBrush(System.Windows.Media.Color.FromRgb(248, 250, 252));
                ccn.blh.BorderBrush = new SolidColorBrush(System.Windows.Media.Color.FromRgb(226, 232, 240));
                ccn.blh.BorderThickness = new Thickness(1);
                ccl.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromRgb(100, 116, 139));
                ccl.FontWeight = FontWeights.Medium;
            }
        }

        private sealed class bch
        {
            public SidebarWpfView cdi;
            public string cdj;
            public bch()
            {
            }

            public void A()
            {
                cdi.H(cdj);
            }
        }

        private sealed class bci
        {
            public string cdk;
            public SidebarWpfView cdl;
            public bci()
            {
            }

            public void A()
            {
                cdl.H(cdk);
            }
        }

        private sealed class bcj
        {
            public string cdm;
            public Microsoft.Office.Interop.Word.Application cdn;
            public Word.Document cdo;
            public Word.Selection cdp;
            public string cdq;
            public bool cdr;
            public SidebarWpfView cds;
            public bcj()
            {
            }

            public void A()
            {
                cds.b(cdp, cdq, true);
            }

            public void a()
            {
                object breakType = Word.WdBreakType.wdPageBreak;
                cdp.InsertBreak(ref breakType);
            }

            public void B()
            {
                object breakType = Word.WdBreakType.wdSectionBreakNextPage;
                cdp.InsertBreak(ref breakType);
            }

            public void b()
            {
                if ((cdp != null) && !string.IsNullOrEmpty(cdp.Text) && (cdp.Text.Trim().Length > 0))
                {
                    cdp.Range.HighlightColorIndex = Word.WdColorIndex.wdNoHighlight;
                    cdp.Font.ColorIndex = Word.WdColorIndex.wdBlack;
                }
                else
                {
                    cdo.Content.HighlightColorIndex = Word.WdColorIndex.wdNoHighlight;
                    cdo.Content.Font.ColorIndex = Word.WdColorIndex.wdBlack;
                }
            }

            public void C()
            {
                if ((cdp != null) && !string.IsNullOrEmpty(cdp.Text) && (cdp.Text.Trim().Length > 0))
                {
                    cdp.ClearFormatting();
                }
            }

            public void c()
            {
                for (int index = cdo.Comments.Count; index >= 1; index--)
                {
                    cdo.Comments[index].Delete();
                }
            }

            public void D()
            {
                object defaultTableBehavior = Missing.Value;
                object autoFitBehavior = Missing.Value;
                Word.Range range = cdp.Range;
                Word.Tables tables = cdo.Tables;
                Word.Table table = tables.Add(range, 5, 3, ref defaultTableBehavior, ref autoFitBehavior);
                table.Borders.Enable = 1;
                table.AutoFitBehavior(Word.WdAutoFitBehavior.wdAutoFitWindow);
                table.Rows[1].Range.Font.Bold = 1;
                table.Rows[1].Range.ParagraphFormat.Alignment = Word.WdParagraphAlignment.wdAlignParagraphCenter;
                table.Cell(1, 1).Range.Text = azm.ben.aiO();
                table.Cell(1, 2).Range.Text = azm.ben.apL();
                table.Cell(1, 3).Range.Text = azm.ben.apl();
                table.Cell(2, 1).Range.Text = azm.ben.apM();
                table.Cell(3, 1).Range.Text = azm.ben.apm();
                table.Cell(4, 1).Range.Text = azm.ben.apN();
                table.Cell(5, 1).Range.Text = azm.ben.apn();
            }

            public void d()
            {
                cdp.Font.Bold = 1;
            }

            public void E()
            {
                cdp.Font.Italic = 1;
            }

            public void e()
            {
                cdp.Font.Underline = Word.WdUnderline.wdUnderlineSingle;
            }

            public void F()
            {
                cdp.Range.HighlightColorIndex = Word.WdColorIndex.wdYellow;
            }

            public void f()
            {
                var range = cdp.Range;
                range.InsertParagraphAfter();
                object direction = Word.WdCollapseDirection.wdCollapseEnd;
                range.Collapse(ref direction);
                range.Text = azm.ben.apO();
                range.ParagraphFormat.LeftIndent = cdn.CentimetersToPoints(1.27f);
                range.ParagraphFormat.FirstLineIndent = cdn.CentimetersToPoints(-1.27f);
            }

            public void G()
            {
                cdp.Font.ColorIndex = Word.WdColorIndex.wdRed;
                cdp.Font.StrikeThrough = 1;
            }
        }

        private sealed class bck
        {
            public bcj cdt;
            public string cdu;
            public bck()
            {
            }

            public void A()
            {
                if (cdt.cdr)
                {
                    cdt.cds.A(cdt.cdp, cdu, true);
                    return;
                }
                object unit = Missing.Value;
                object count = Missing.Value;
                cdt.cdo.Content.Delete(ref unit, ref count);
                cdt.cds.A(cdt.cdp, cdu, false);
            }
        }

        private sealed partial class bcl
        {
            public bcj cdv;
            public int cdw;
            public bcl()
            {
            }
        }

        private sealed partial class bbp
        {
            public bool cbe;
            public string cbf;
            public SidebarWpfView cbg;
            public Word.Comment cbj;
        }
    }
}
