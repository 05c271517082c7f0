namespace SYVETEC.MagExplorer.PluginManager.Models.licenses;

using System.Collections.Generic;
using System;

[System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.TextTemplating", "17.0.0.0")]
internal class MSEulaLicense : LicenseBase
{
    public override string TransformText()
    {
        this.Write("\r\n<!DOCTYPE html>\r\n<html lang=\"en-us\">\r\n\r\n<head>\r\n<meta http-equiv=Content-Type content=\"te" +
                "xt/html; charset=windows-1252\">\r\n<meta name=Generator content=\"Microsoft Word 1" +
                "5 (filtered)\">\r\n<meta name=\"viewport\" content=\"width=device-width, ini" +
                "tial-scale=1\">\r\n<meta name=\"Description\" content=\"Microsoft Software Licen" +
                "se Terms - Microsoft .NET Library\" />\r\n<title>.NET Library License Terms | .NET<" +
                "/title>\r\n<style>\r\n<!--\r\n /* Font Definitions */\r\n @font-face\r\n\t{font-family:Wingdin" +
                "gs;\r\n\tpanose-1:5 0 0 0 0 0 0 0 0 0;}\r\n@font-face\r\n\t{font-family:\"MS Mincho\";\r\n\tpanose" +
                "-1:2 2 6 9 4 2 5 8 3 4;}\r\n@font-face\r\n\t{font-family:SimSun;\r\n\tpanose-1:2 1 6 0" +
                " 3 1 1 1 1 1;}\r\n@font-face\r\n\t{font-family:\"Cambria Math\";\r\n\tpanose-1:2 4 5 3 5 " +
                "4 6 3 2 4;}\r\n@font-face\r\n\t{font-family:Calibri;\r\n\tpanose-1:2 15 5 2 2 2 4 3 2 4;" +
                "}\r\n@font-face\r\n\t{font-family:Tahoma;\r\n\tpanose-1:2 11 6 4 3 5 4 4 2 4;}\r\n@font-fa" +
                "ce\r\n\t{font-family:\"Trebuchet MS\";\r\n\tpanose-1:2 11 6 3 2 2 2 2 2 4;}\r\n@font-face\r" +
                "\n\t{font-family:\"\\@MS Mincho\";\r\n\tpanose-1:2 2 6 9 4 2 5 8 3 4;}\r\n@font-face\r\n\t{f" +
                "ont-family:\"\\@SimSun\";\r\n\tpanose-1:2 1 6 0 3 1 1 1 1 1;}\r\n /* Style Definitions " +
                "*/\r\n p.MsoNormal, li.MsoNormal, div.MsoNormal\r\n\t{margin-top:6.0pt;\r\n\tmargin-right:0" +
                "in;\r\n\tmargin-bottom:6.0pt;\r\n\tmargin-left:0in;\r\n\tfont-size:9.5pt;\r\n\tfont-family:\"Ta" +
                "homa\",sans-serif;}\r\nh1\r\n\t{mso-style-link:\"Heading 1 Char\";\r\n\tmargin-top:6.0pt;\r\n\tma" +
                "rgin-right:0in;\r\n\tmargin-bottom:6.0pt;\r\n\tmargin-left:17.85pt;\r\n\ttext-indent:-17.85pt;\r" +
                "\n\tfont-size:9.5pt;\r\n\tfont-family:\"Tahoma\",sans-serif;}\r\nh2\r\n\t{mso-style-link:\"Headi" +
                "ng 1 Char\";\r\n\tmargin-top:6.0pt;\r\n\tmargin-right:0in;\r\n\tmargin-bottom:6.0pt;\r\n\tmargin-" +
                "left:17.85pt;\r\n\ttext-indent:-17.85pt;\r\n\tfont-size:9.5pt;\r\n\tfont-family:\"Tahoma\",sans-" +
                "serif;}\r\nh3\r\n\t{mso-style-link:\"Heading 2 Char\";\r\n\tmargin-top:6.0pt;\r\n\tmargin-right:" +
                "0in;\r\n\tmargin-bottom:6.0pt;\r\n\tmargin-left:.5in;\r\n\ttext-indent:-18.15pt;\r\n\tfont-size" +
                ":9.5pt;\r\n\tfont-family:\"Tahoma\",sans-serif;}\r\nh4\r\n\t{mso-style-link:\"Heading 3 Char\";" +
                "\r\n\tmargin-top:6.0pt;\r\n\tmargin-right:0in;\r\n\tmargin-bottom:6.0pt;\r\n\tmargin-left:53.85" +
                "pt;\r\n\ttext-indent:-17.85pt;\r\n\tfont-size:9.5pt;\r\n\tfont-family:\"Tahoma\",sans-serif;\r\n\t" +
                "font-weight:normal;}\r\nh5\r\n\t{mso-style-link:\"Heading 5 Char\";\r\n\tmargin-top:6.0pt;\r\n" +
                "\tmargin-right:0in;\r\n\tmargin-bottom:6.0pt;\r\n\tmargin-left:89.6pt;\r\n\ttext-indent:-17.85" +
                "pt;\r\n\tfont-size:9.5pt;\r\n\tfont-family:\"Tahoma\",sans-serif;\r\n\tfont-weight:normal;}\r\nh" +
                "6\r\n\t{mso-style-link:\"Heading 6 Char\";\r\n\tmargin-top:6.0pt;\r\n\tmargin-right:0in;\r\n\tmar" +
                "gin-bottom:6.0pt;\r\n\tmargin-left:107.45pt;\r\n\ttext-indent:-17.85pt;\r\n\tfont-size:9.5pt;\r" +
                "\n\tfont-family:\"Tahoma\",sans-serif;\r\n\tfont-weight:normal;}\r\np.MsoHeading7, li.MsoHeadin" +
                "g7, div.MsoHeading7\r\n\t{mso-style-link:\"Heading 7 Char\";\r\n\tmargin-top:6.0pt;\r\n\tmargin" +
                "-right:0in;\r\n\tmargin-bottom:6.0pt;\r\n\tmargin-left:125.3pt;\r\n\ttext-indent:-17.85pt;\r\n\tf" +
                "ont-size:9.5pt;\r\n\tfont-family:\"Tahoma\",sans-serif;}\r\np.MsoHeading8, li.MsoHeading8, div" +
                ".MsoHeading8\r\n\t{mso-style-link:\"Heading 8 Char\";\r\n\tmargin-top:6.0pt;\r\n\tmargin-right:0in" +
                ";\r\n\tmargin-bottom:6.0pt;\r\n\tmargin-left:143.15pt;\r\n\ttext-indent:-17.85pt;\r\n\tfont-size:9" +
                ".5pt;\r\n\tfont-family:\"Tahoma\",sans-serif;}\r\np.MsoHeading9, li.MsoHeading9, div.MsoHeading9" +
                "\r\n\t{mso-style-link:\"Heading 9 Char\";\r\n\tmargin-top:6.0pt;\r\n\tmargin-right:0in;\r\n\tmargin" +
                "-bottom:6.0pt;\r\n\tmargin-left:161.05pt;\r\n\ttext-indent:-17.9pt;\r\n\tfont-size:9.5pt;\r\n\tfont-" +
                "family:\"Tahoma\",sans-serif;}\r\np.MsoCommentText, li.MsoCommentText, div.MsoCommentText\r\n\t{m" +
                "so-style-link:\"Comment Text Char\";\r\n\tmargin-top:6.0pt;\r\n\tmargin-right:0in;\r\n\tmargin-bott" +
                "om:6.0pt;\r\n\tmargin-left:0in;\r\n\tfont-size:10.0pt;\r\n\tfont-family:\"Tahoma\",sans-serif;}\r\np." +
                "MsoHeader, li.MsoHeader, div.MsoHeader\r\n\t{mso-style-link:\"Header Char\";\r\n\tmargin:0in;\r\n\tm" +
                "argin-bottom:.0001pt;\r\n\tfont-size:9.5pt;\r\n\tfont-family:\"Tahoma\",sans-serif;}\r\np.MsoFooter" +
                ", li.MsoFooter, div.MsoFooter\r\n\t{mso-style-link:\"Footer Char\";\r\n\tmargin:0in;\r\n\tmargin-" +
                "bottom:.0001pt;\r\n\tfont-size:9.5pt;\r\n\tfont-family:\"Tahoma\",sans-serif;}\r\na:link, span.Ms" +
                "oHyperlink\r\n\t{font-family:\"Times New Roman\",serif;\r\n\tcolor:blue;\r\n\ttext-decoration:un" +
                "derline;}\r\na:visited, span.MsoHyperlinkFollowed\r\n\t{color:purple;\r\n\ttext-decoration:unde" +
                "rline;}\r\np.MsoPlainText, li.MsoPlainText, div.MsoPlainText\r\n\t{mso-style-link:\"Plain Text C" +
                "har\";\r\n\tmargin:0in;\r\n\tmargin-bottom:.0001pt;\r\n\tfont-size:11.0pt;\r\n\tfont-family:\"Calib" +
                "ri\",sans-serif;}\r\np.MsoCommentSubject, li.MsoCommentSubject, div.MsoCommentSubject\r\n\t{mso-s" +
                "tyle-link:\"Comment Subject Char\";\r\n\tmargin-top:6.0pt;\r\n\tmargin-right:0in;\r\n\tmargin-bo" +
                "ttom:6.0pt;\r\n\tmargin-left:0in;\r\n\tfont-size:10.0pt;\r\n\tfont-family:\"Tahoma\",sans-serif;\r\n" +
                "\tfont-weight:bold;}\r\np.MsoAcetate, li.MsoAcetate, div.MsoAcetate\r\n\t{mso-style-link:\"Balloo" +
                "n Text Char\";\r\n\tmargin:0in;\r\n\tmargin-bottom:.0001pt;\r\n\tfont-size:8.0pt;\r\n\tfont-family:" +
                "\"Tahoma\",sans-serif;}\r\nspan.Heading1Char\r\n\t{mso-style-name:\"Heading 1 Char\";\r\n\tmso-styl" +
                "e-link:\"Heading 1\";\r\n\tfont-family:\"Tahoma\",sans-serif;\r\n\tfont-weight:bold;}\r\nspan.Headin" +
                "g2Char\r\n\t{mso-style-name:\"Heading 2 Char\";\r\n\tmso-style-link:\"Heading 2\";\r\n\tfont-family:" +
                "\"Tahoma\",sans-serif;\r\n\tfont-weight:bold;}\r\nspan.Heading3Char\r\n\t{mso-style-name:\"Heading " +
                "3 Char\";\r\n\tmso-style-link:\"Heading 3\";\r\n\tfont-family:\"Tahoma\",sans-serif;}\r\nspan.Headi" +
                "ng4Char\r\n\t{mso-style-name:\"Heading 4 Char\";\r\n\tmso-style-link:\"Heading 4\";\r\n\tfont-family" +
                ":\"Tahoma\",sans-serif;}\r\nspan.Heading5Char\r\n\t{mso-style-name:\"Heading 5 Char\";\r\n\tmso-styl" +
                "e-link:\"Heading 5\";\r\n\tfont-family:\"Tahoma\",sans-serif;}\r\nspan.Heading6Char\r\n\t{mso-style" +
                "-name:\"Heading 6 Char\";\r\n\tmso-style-link:\"Heading 6\";\r\n\tfont-family:\"Tahoma\",sans-serif;}" +
                "\r\nspan.Heading7Char\r\n\t{mso-style-name:\"Heading 7 Char\";\r\n\tmso-style-link:\"Heading 7\";\r\n" +
                "\tfont-family:\"Tahoma\",sans-serif;}\r\nspan.Heading8Char\r\n\t{mso-style-name:\"Heading 8 Char" +
                "\";\r\n\tmso-style-link:\"Heading 8\";\r\n\tfont-family:\"Tahoma\",sans-serif;}\r\nspan.Heading9Cha" +
                "r\r\n\t{mso-style-name:\"Heading 9 Char\";\r\n\tmso-style-link:\"Heading 9\";\r\n\tfont-family:\"Ta" +
                "homa\",sans-serif;}\r\np.Body1, li.Body1, div.Body1\r\n\t{mso-style-name:\"Body 1\";\r\n\tmargin-to" +
                "p:6.0pt;\r\n\tmargin-right:0in;\r\n\tmargin-bottom:6.0pt;\r\n\tmargin-left:17.85pt;\r\n\tfont-size:" +
                "9.5pt;\r\n\tfont-family:\"Tahoma\",sans-serif;}\r\np.Bullet2, li.Bullet2, div.Bullet2\r\n\t{mso-sty" +
                "le-name:\"Bullet 2\";\r\n\tmargin-top:6.0pt;\r\n\tmargin-right:0in;\r\n\tmargin-bottom:6.0pt;\r\n\tma" +
                "rgin-left:.5in;\r\n\ttext-indent:-18.15pt;\r\n\tfont-size:9.5pt;\r\n\tfont-family:\"Tahoma\",sans-" +
                "serif;}\r\np.Bullet3, li.Bullet3, div.Bullet3\r\n\t{mso-style-name:\"Bullet 3\";\r\n\tmso-style-" +
                "link:\"Bullet 3 Char1\";\r\n\tmargin-top:6.0pt;\r\n\tmargin-right:0in;\r\n\tmargin-bottom:6.0pt;" +
                "\r\n\tmargin-left:53.85pt;\r\n\ttext-indent:-17.85pt;\r\n\tfont-size:9.5pt;\r\n\tfont-family:\"T" +
                "ahoma\",sans-serif;}\r\np.HeadingEULA, li.HeadingEULA, div.HeadingEULA\r\n\t{mso-style-name:\"" +
                "Heading EULA\";\r\n\tmargin-top:6.0pt;\r\n\tmargin-right:0in;\r\n\tmargin-bottom:6.0pt;\r\n\tmargi" +
                "n-left:0in;\r\n\tfont-size:14.0pt;\r\n\tfont-family:\"Tahoma\",sans-serif;\r\n\tfont-weight:bold" +
                ";}\r\np.HeadingSoftwareTitle, li.HeadingSoftwareTitle, div.HeadingSoftwareTitle\r\n\t{mso-style" +
                "-name:\"Heading Software Title\";\r\n\tmargin-top:6.0pt;\r\n\tmargin-right:0in;\r\n\tmargin-bottom" +
                ":6.0pt;\r\n\tmargin-left:0in;\r\n\tborder:none;\r\n\tpadding:0in;\r\n\tfont-size:14.0pt;\r\n\tfont-f" +
                "amily:\"Tahoma\",sans-serif;\r\n\tfont-weight:bold;}\r\np.Preamble, li.Preamble, div.Preamble\r\n" +
                "\t{mso-style-name:Preamble;\r\n\tmargin-top:6.0pt;\r\n\tmargin-right:0in;\r\n\tmargin-bottom:6.0p" +
                "t;\r\n\tmargin-left:0in;\r\n\tfont-size:9.5pt;\r\n\tfont-family:\"Tahoma\",sans-serif;\r\n\tfont-weig" +
                "ht:bold;}\r\np.PreambleBorderAbove, li.PreambleBorderAbove, div.PreambleBorderAbove\r\n\t{mso-sty" +
                "le-name:\"Preamble Border Above\";\r\n\tmargin-top:6.0pt;\r\n\tmargin-right:0in;\r\n\tmargin-bott" +
                "om:6.0pt;\r\n\tmargin-left:0in;\r\n\tborder:none;\r\n\tpadding:0in;\r\n\tfont-size:9.5pt;\r\n\tfont-" +
                "family:\"Tahoma\",sans-serif;\r\n\tfont-weight:bold;}\r\np.Body0Bold, li.Body0Bold, div.Body0Bold" +
                "\r\n\t{mso-style-name:\"Body 0 Bold\";\r\n\tmargin:0in;\r\n\tmargin-bottom:.0001pt;\r\n\tfont-size" +
                ":9.5pt;\r\n\tfont-family:\"Tahoma\",sans-serif;\r\n\tfont-weight:bold;}\r\np.Body0, li.Body0, div" +
                ".Body0\r\n\t{mso-style-name:\"Body 0\";\r\n\tmargin:0in;\r\n\tmargin-bottom:.0001pt;\r\n\tfont-siz" +
                "e:9.5pt;\r\n\tfont-family:\"Tahoma\",sans-serif;}\r\nspan.BalloonTextChar\r\n\t{mso-style-name:\"" +
                "Balloon Text Char\";\r\n\tmso-style-link:\"Balloon Text\";\r\n\tfont-family:\"Tahoma\",sans-serif;}\r" +
                "\np.Bullet1, li.Bullet1, div.Bullet1\r\n\t{mso-style-name:\"Bullet 1\";\r\n\tmargin-top:6.0pt;\r" +
                "\n\tmargin-right:0in;\r\n\tmargin-bottom:6.0pt;\r\n\tmargin-left:17.85pt;\r\n\ttext-indent:-17.85" +
                "pt;\r\n\tfont-size:9.5pt;\r\n\tfont-family:\"Tahoma\",sans-serif;}\r\np.Bullet4, li.Bullet4, div" +
                ".Bullet4\r\n\t{mso-style-name:\"Bullet 4\";\r\n\tmargin-top:6.0pt;\r\n\tmargin-right:0in;\r\n\tmargin" +
                "-bottom:6.0pt;\r\n\tmargin-left:71.75pt;\r\n\ttext-indent:-17.9pt;\r\n\tfont-size:9.5pt;\r\n\tfont-fam" +
                "ily:\"Tahoma\",sans-serif;}\r\np.Bullet5, li.Bullet5, div.Bullet5\r\n\t{mso-style-name:\"Bullet 5" +
                "\";\r\n\tmargin-top:6.0pt;\r\n\tmargin-right:0in;\r\n\tmargin-bottom:6.0pt;\r\n\tmargin-left:89.6pt;" +
                "\r\n\ttext-indent:-17.85pt;\r\n\tfont-size:9.5pt;\r\n\tfont-family:\"Tahoma\",sans-serif;}\r\np.Head" +
                "ing3Bold, li.Heading3Bold, div.Heading3Bold\r\n\t{mso-style-name:\"Heading 3 Bold\";\r\n\tmso-style" +
                "-link:\"Heading 3 Bold Char\";\r\n\tmargin-top:6.0pt;\r\n\tmargin-right:0in;\r\n\tmargin-bottom:6." +
                "0pt;\r\n\tmargin-left:53.85pt;\r\n\ttext-indent:-17.85pt;\r\n\tfont-size:9.5pt;\r\n\tfont-family:\"Ta" +
                "homa\",sans-serif;\r\n\tfont-weight:bold;}\r\np.Bullet4Underline, li.Bullet4Underline, div.Bullet" +
                "4Underline\r\n\t{mso-style-name:\"Bullet 4 Underline\";\r\n\tmargin-top:6.0pt;\r\n\tmargin-right:0in" +
                ";\r\n\tmargin-bottom:6.0pt;\r\n\tmargin-left:71.75pt;\r\n\ttext-indent:-17.9pt;\r\n\tfont-size:9.5pt;" +
                "\r\n\tfont-family:\"Tahoma\",sans-serif;\r\n\ttext-decoration:underline;}\r\nspan.Body2Char\r\n\t{mso" +
                "-style-name:\"Body 2 Char\";\r\n\tfont-family:\"Tahoma\",sans-serif;}\r\nspan.Body3Char\r\n\t{mso-st" +
                "yle-name:\"Body 3 Char\";\r\n\tfont-family:\"Tahoma\",sans-serif;}\r\nspan.CommentTextChar\r\n\t{mso" +
                "-style-name:\"Comment Text Char\";\r\n\tmso-style-link:\"Comment Text\";\r\n\tfont-family:\"Tahoma" +
                "\",sans-serif;}\r\nspan.CommentSubjectChar\r\n\t{mso-style-name:\"Comment Subject Char\";\r\n\tmso-" +
                "style-link:\"Comment Subject\";\r\n\tfont-family:\"Tahoma\",sans-serif;\r\n\tfont-weight:bold;}\r" +
                "\nspan.Bullet3Char1\r\n\t{mso-style-name:\"Bullet 3 Char1\";\r\n\tmso-style-link:\"Bullet 3\";\r\n" +
                "\tfont-family:\"Tahoma\",sans-serif;}\r\np.Bullet4Underlined, li.Bullet4Underlined, div.Bullet4Un" +
                "derlined\r\n\t{mso-style-name:\"Bullet 4 Underlined\";\r\n\tmargin-top:6.0pt;\r\n\tmargin-right:0in" +
                ";\r\n\tmargin-bottom:6.0pt;\r\n\tmargin-left:17.85pt;\r\n\ttext-indent:-17.85pt;\r\n\tfont-size:9.5pt" +
                ";\r\n\tfont-family:\"Tahoma\",sans-serif;\r\n\ttext-decoration:underline;}\r\nspan.Heading3BoldCha" +
                "r\r\n\t{mso-style-name:\"Heading 3 Bold Char\";\r\n\tmso-style-link:\"Heading 3 Bold\";\r\n\tfont-fam" +
                "ily:\"Tahoma\",sans-serif;\r\n\tfont-weight:bold;}\r\nspan.PlainTextChar\r\n\t{mso-style-name:\"Pl" +
                "ain Text Char\";\r\n\tmso-style-link:\"Plain Text\";\r\n\tfont-family:\"Calibri\",sans-serif;}\r\nspa" +
                "n.HeaderChar\r\n\t{mso-style-name:\"Header Char\";\r\n\tmso-style-link:Header;\r\n\tfont-family:\"T" +
                "ahoma\",sans-serif;}\r\nspan.FooterChar\r\n\t{mso-style-name:\"Footer Char\";\r\n\tmso-style-link:" +
                "Footer;\r\n\tfont-family:\"Tahoma\",sans-serif;}\r\np.bullet30, li.bullet30, div.bullet30\r\n\t{ms" +
                "o-style-name:bullet3;\r\n\tmargin-right:0in;\r\n\tmargin-left:0in;\r\n\tfont-size:12.0pt;\r\n\tfont" +
                "-family:\"Times New Roman\",serif;}\r\np.bullet40, li.bullet40, div.bullet40\r\n\t{mso-style-name" +
                ":bullet4;\r\n\tmargin-right:0in;\r\n\tmargin-left:0in;\r\n\tfont-size:12.0pt;\r\n\tfont-family:\"Ti" +
                "mes New Roman\",serif;}\r\n.MsoChpDefault\r\n\t{font-family:\"Calibri\",sans-serif;}\r\n.MsoPapDefau" +
                "lt\r\n\t{margin-left:.25in;\r\n\ttext-indent:-.25in;}\r\n /* Page Definitions */\r\n @page WordSectio" +
                "n1\r\n\t{size:8.5in 11.0in;\r\n\tmargin:1.0in 1.0in 1.0in 1.0in;}\r\ndiv.WordSection1\r\n\t{page:Wor" +
                "dSection1;}\r\n /* List Definitions */\r\n ol\r\n\t{margin-bottom:0in;}\r\nul\r\n\t{margin-bottom:0i" +
                "n;}\r\n-->\r\n</style>\r\n\r\n</head>\r\n\r\n<body lang=EN-US link=blue vlink=purple>\r\n\r\n<div class=" +
                "WordSection1>\r\n\r\n<p class=HeadingEULA><span style=\'font-size:10.0pt\'>MICROSOFT SOFTWARE L" +
                "ICENSE\r\nTERMS</span></p>\r\n\r\n<div style=\'border:none;border-bottom:solid windowtext 1.0pt;" +
                "padding:0in 0in 1.0pt 0in\'>\r\n\r\n<p class=HeadingSoftwareTitle><span style=\'font-size:10.0pt" +
                "\'>MICROSOFT .NET\r\nLIBRARY</span></p>\r\n\r\n</div>\r\n\r\n<p class=Preamble><span style=\'font-size" +
                ":10.0pt;font-weight:normal\'>These\r\nlicense terms are an agreement between you and Microsoft" +
                " Corporation (or based\r\non where you live, one of its affiliates). They apply to the softwa" +
                "re named\r\nabove. The terms also apply to any Microsoft services or updates for the\r\nsoftware" +
                ", except to the extent those have different terms.</span></p>\r\n\r\n<div style=\'border:none;bord" +
                "er-top:solid windowtext 1.0pt;padding:1.0pt 0in 0in 0in\'>\r\n\r\n<h1 class=PreambleBorderAbove>" +
                "<span style=\'font-size:10.0pt;text-transform:uppercase\'>If\r\nyou comply with these license " +
                "terms, you have the rights below.</span></h1>\r\n\r\n</div>\r\n\r\n<h2 style=\'margin-top:6.0pt;mar" +
                "gin-right:0in;margin-bottom:0in;margin-left:\r\n.25in;margin-bottom:.0001pt;text-indent:-.25in\'" +
                "><span style=\'font-size:10.0pt\'>1.<span\r\nstyle=\'font:7.0pt \"Times New Roman\"\'>&nbsp;&nbsp;&nbs" +
                "p; </span></span><span\r\nstyle=\'font-size:10.0pt\'>INSTALLATION AND USE RIGHTS. </span></" +
                "h2>\r\n\r\n<p class=Bullet3 style=\'margin-top:0in;margin-right:0in;margin-bottom:6.0pt;\r\nmargi" +
                "n-left:.25in;text-indent:0in\'><span style=\'font-size:10.0pt\'>You may\r\ninstall and use any num" +
                "ber of copies of the software </span><span\r\nstyle=\'font-size:10.0pt;color:black\'>to develop " +
                "and test your applications.&nbsp;\r\n</span></p>\r\n\r\n<h2><span style=\'font-size:10.0pt\'>2.<span" +
                " style=\'font:7.0pt \"Times New Roman\"\'>&nbsp;&nbsp;&nbsp;\r\n</span></span><span style=\'font-si" +
                "ze:10.0pt\'>THIRD PARTY COMPONENTS. </span><span\r\nstyle=\'font-weight:normal\'>The software may" +
                " include third party components with\r\nseparate legal notices or governed by other agreements" +
                ", as may be described in\r\nthe ThirdPartyNotices file(s) </span><span style=\'font-size:10.0pt;fon" +
                "t-weight:\r\nnormal\'>accompanying the software.</span></h2>\r\n\r\n<h2><span style=\'font-size:10.0" +
                "pt\'>3.<span style=\'font:7.0pt \"Times New Roman\"\'>&nbsp;&nbsp;&nbsp;\r\n</span></span><span styl" +
                "e=\'font-size:10.0pt;color:black\'>ADDITIONAL LICENSING\r\nREQUIREMENTS AND/OR USE RIGHTS.</span>" +
                "</h2>\r\n\r\n<h3><span style=\'font-size:10.0pt;color:black\'>a.<span style=\'font:7.0pt \"Times New " +
                "Roman\"\'>&nbsp;&nbsp;&nbsp;&nbsp;\r\n</span></span><span style=\'font-size:10.0pt;color:black\'>DISTRI" +
                "BUTABLE\r\nCODE.&nbsp; </span><span style=\'font-size:10.0pt;color:black;font-weight:normal\'>T</" +
                "span><span\r\nstyle=\'font-size:10.0pt;color:black;font-weight:normal\'>he software is\r\ncomprise" +
                "d of Distributable Code. “Distributable Code” is code that you are\r\npermitted to distribute" +
                " in applications you develop if you comply with the\r\nterms below.</span></h3>\r\n\r\n<h4 style=\'mar" +
                "gin-top:0in;margin-right:0in;margin-bottom:0in;margin-left:53.85pt;\r\nmargin-bottom:.0001pt\'" +
                "><b><span style=\'font-size:10.0pt;color:black\'>i.<span\r\nstyle=\'font:7.0pt \"Times New Roman\"" +
                "\'>&nbsp;&nbsp;&nbsp;&nbsp;&nbsp; </span></span></b><b><span\r\nstyle=\'font-size:10.0pt;color:bla" +
                "ck\'>Right to Use and Distribute. </span></b></h4>\r\n\r\n<p class=bullet30 style=\'margin-top:6" +
                ".0pt;margin-right:0in;margin-bottom:6.0pt;\r\nmargin-left:1.0in;text-indent:-.25in\'><span style=" +
                "\"font-size:10.0pt;font-family:\r\nSymbol;color:black\">·<span style=\"font:7.0pt &quot;Times New" +
                " Roman&quot;\">&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;\r\n</span></span><span style=\'font-siz" +
                "e:10.0pt;font-family:\"Tahoma\",sans-serif;\r\ncolor:black\'>You may copy and distribute the obj" +
                "ect code form of the software.</span></p>\r\n\r\n<p class=bullet30 style=\'margin-top:6.0pt;margi" +
                "n-right:0in;margin-bottom:6.0pt;\r\nmargin-left:1.0in;text-indent:-.25in\'><span style=\'font-size" +
                ":10.0pt;font-family:\r\nSymbol;color:black\'>·<span style=\'font:7.0pt \"Times New Roman\"\'>&nbsp;&n" +
                "bsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;\r\n</span></span><span style=\'font-size:10.0pt;font-family:\"" +
                "Tahoma\",sans-serif;\r\ncolor:black\'>Third Party Distribution. You may permit distributors of" +
                " your applications\r\nto copy and distribute the Distributable Code as part of those application" +
                "s.</span></p>\r\n\r\n<h4 style=\'margin-top:0in;margin-right:0in;margin-bottom:0in;margin-left:53.85" +
                "pt;\r\nmargin-bottom:.0001pt\'><b><span style=\'font-size:10.0pt;color:black\'>ii.<span\r\nstyle=" +
                "\'font:7.0pt \"Times New Roman\"\'>&nbsp;&nbsp;&nbsp;&nbsp; </span></span></b><b><span\r\nstyle=" +
                "\'font-size:10.0pt;color:black\'>Distribution Requirements. For any\r\nDistributable Code you d" +
                "istribute, you must</span></b></h4>\r\n\r\n<p class=bullet30 style=\'margin-top:6.0pt;margin-" +
                "right:0in;margin-bottom:6.0pt;\r\nmargin-left:1.0in;text-indent:-.25in\'><span style=\'font-size:10" +
                ".0pt;font-family:\r\nSymbol;color:black\'>·<span style=\'font:7.0pt \"Times New Roman\"\'>&nbsp;&nbsp;&" +
                "nbsp;&nbsp;&nbsp;&nbsp;&nbsp;\r\n</span></span><span style=\'font-size:10.0pt;font-family:\"Tahom" +
                "a\",sans-serif;\r\ncolor:black\'>use the Distributable Code in your applications and not as a\r\ns" +
                "tandalone distribution;</span></p>\r\n\r\n<p class=bullet30 style=\'margin-top:6.0pt;margin-righ" +
                "t:0in;margin-bottom:6.0pt;\r\nmargin-left:1.0in;text-indent:-.25in\'><span style=\'font-size:10.0pt;" +
                "font-family:\r\nSymbol;color:black\'>·<span style=\'font:7.0pt \"Times New Roman\"\'>&nbsp;&nbsp;&nbsp;&" +
                "nbsp;&nbsp;&nbsp;&nbsp;\r\n</span></span><span style=\'font-size:10.0pt;font-family:\"Tahoma\",sans" +
                "-serif;\r\ncolor:black\'>require distributors and external end users to agree to terms that\r\np" +
                "rotect it at least as much as this agreement; and</span></p>\r\n\r\n<p class=bullet30 style=\'margi" +
                "n-top:6.0pt;margin-right:0in;margin-bottom:6.0pt;\r\nmargin-left:1.0in;text-indent:-.25in\'><span" +
                " style=\'font-size:10.0pt;font-family:\r\nSymbol;color:black\'>·<span style=\'font:7.0pt \"Times New" +
                " Roman\"\'>&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;\r\n</span></span><span style=\'font-size:10." +
                "0pt;font-family:\"Tahoma\",sans-serif;\r\ncolor:black\'>indemnify, defend, and hold harmless Micro" +
                "soft from any claims,\r\nincluding attorneys’ fees, related to the distribution or use of your " +
                "applications,\r\nexcept to the extent that any claim is based solely on the unmodified Distribu" +
                "table\r\nCode.</span></p>\r\n\r\n<h4 style=\'margin-top:0in;margin-right:0in;margin-bottom:0in;marg" +
                "in-left:53.85pt;\r\nmargin-bottom:.0001pt\'><b><span style=\'font-size:10.0pt;color:black\'>iii.<span" +
                "\r\nstyle=\'font:7.0pt \"Times New Roman\"\'>&nbsp;&nbsp; </span></span></b><b><span\r\nstyle=\'fon" +
                "t-size:10.0pt;color:black\'>Distribution Restrictions. You may not</span></b></h4>\r\n\r\n<p cl" +
                "ass=bullet30 style=\'margin-top:6.0pt;margin-right:0in;margin-bottom:6.0pt;\r\nmargin-left:1.0in" +
                ";text-indent:-.25in\'><span style=\'font-size:10.0pt;font-family:\r\nSymbol;color:black\'>·<span sty" +
                "le=\'font:7.0pt \"Times New Roman\"\'>&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;\r\n</span></span><" +
                "span style=\'font-size:10.0pt;font-family:\"Tahoma\",sans-serif;\r\ncolor:black\'>use Microsoft’" +
                "s trademarks in your applications’ names or in a way\r\nthat suggests your applications come f" +
                "rom or are endorsed by Microsoft; or</span></p>\r\n\r\n<p class=bullet30 style=\'margin-top:6.0pt;" +
                "margin-right:0in;margin-bottom:6.0pt;\r\nmargin-left:1.0in;text-indent:-.25in\'><span style=\'font-" +
                "size:10.0pt;font-family:\r\nSymbol;color:black\'>·<span style=\'font:7.0pt \"Times New Roman\"\'>&nbsp;" +
                "&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;\r\n</span></span><span style=\'font-size:10.0pt;font-family:" +
                "\"Tahoma\",sans-serif;\r\ncolor:black\'>modify or distribute the source code of any Distributa" +
                "ble Code so\r\nthat any part of it becomes subject to an Excluded License. An “Excluded\r\nLice" +
                "nse” is one that requires, as a condition of use, modification or\r\ndistribution of code, that" +
                " (i) it be disclosed or distributed in source code\r\nform; or (ii) others have the right to mo" +
                "dify it.</span></p>\r\n\r\n<h2><span style=\'font-size:10.0pt\'>4.<span style=\'font:7.0pt \"Times New" +
                " Roman\"\'>&nbsp;&nbsp;&nbsp;\r\n</span></span><span style=\'font-size:10.0pt\'>DATA.</span></h2>\r" +
                "\n\r\n<h3><span style=\'font-size:10.0pt\'>a.<span style=\'font:7.0pt \"Times New Roman\"\'>&nbsp;&nb" +
                "sp;&nbsp;&nbsp;\r\n</span></span><span style=\'font-size:10.0pt\'>Data Collection. </span><span" +
                "\r\nstyle=\'font-size:10.0pt;font-weight:normal\'>The software may collect\r\ninformation about " +
                "you and your use of the software, and send that to Microsoft.\r\nMicrosoft may use this informa" +
                "tion to provide services and improve our products\r\nand services.  You may opt-out of many of " +
                "these scenarios, but not all, as\r\ndescribed in the software documentation.  There are also s" +
                "<span\r\nstyle=\'color:black\'>ome features in the software that may enable you and\r\nMicrosoft " +
                "to collect data from users of your applications.</span> If you use\r\nthese features, you must" +
                " comply with applicable law, including providing\r\nappropriate notices to users of your applic" +
                "ations together with Microsoft’s\r\nprivacy statement. Our privacy statement is located at " +
                "</span><a\r\nhref=\"https://go.microsoft.com/fwlink/?LinkID=824704\" target=\"_blank\"><span style=\'" +
                "font-size:\r\n10.0pt;font-weight:normal\'>https://go.microsoft.com/fwlink/?LinkID=824704</span>" +
                "</a><span\r\nstyle=\'font-size:10.0pt;font-weight:normal\'>. You can learn more about data\r\ncoll" +
                "ection and its use from the software documentation and our privacy\r\nstatement. Your use of" +
                " the software operates as your consent to these\r\npractices.</span></h3>\r\n\r\n<h3><span style=" +
                "\'font-size:10.0pt\'>b.<span style=\'font:7.0pt \"Times New Roman\"\'>&nbsp;&nbsp;&nbsp;\r\n</span>" +
                "</span><span style=\'font-size:10.0pt\'>Processing of Personal Data. </span><span\r\nstyle=\'font-" +
                "size:10.0pt;font-weight:normal\'>To the extent Microsoft is a\r\nprocessor or subprocessor of pers" +
                "onal data in connection with the software,\r\nMicrosoft makes the commitments in the European" +
                " Union General Data Protection\r\nRegulation Terms of the Online Services Terms to all customer" +
                "s effective May\r\n25, 2018, at </span><span class=MsoHyperlink><a href=\"https://learn.microso" +
                "ft.com/en-us/legal/gdpr\" target=\"_blank\" style=\'font-size:10.0pt;\r\nfont-family:\"Tahoma\",sans-serif;font-weight:normal\'>https://learn.microsoft.com/en-us/legal/gdpr</a></sp" +
                "an><span\r\nstyle=\'font-size:10.0pt;font-weight:normal\'>.</span></h3>\r\n\r\n<h2><span style=\'fon" +
                "t-size:10.0pt\'>5.<span style=\'font:7.0pt \"Times New Roman\"\'>&nbsp;&nbsp;&nbsp;\r\n</span></span>" +
                "<span style=\'font-size:10.0pt;text-transform:uppercase\'>Scope of\r\nLicense</span><span styl" +
                "e=\'font-size:10.0pt\'>.</span><span style=\'font-size:\r\n10.0pt;font-weight:normal\'> The software" +
                " is licensed, not sold. This agreement\r\nonly gives you some rights to use the software. Mi" +
                "crosoft reserves all other\r\nrights. Unless applicable law gives you more rights despite this " +
                "limitation,\r\nyou may use the software only as expressly permitted in this agreement. In\r\ndoin" +
                "g so, you must comply with any technical limitations in the software that\r\nonly allow you to " +
                "use it in certain ways. You may not</span></h2>\r\n\r\n<p class=Bullet2><span style=\'font-size:1" +
                "0.0pt;font-family:Symbol\'>·<span\r\nstyle=\'font:7.0pt \"Times New Roman\"\'>&nbsp;&nbsp;&nbsp;&nbs" +
                "p;&nbsp;&nbsp;&nbsp;\r\n</span></span><span style=\'font-size:10.0pt\'>work around any tec" +
                "hnical\r\nlimitations in the software</span><span style=\'font-size:10.0pt\'>;</span></p>\r\n\r\n<p cl" +
                "ass=Bullet2><span style=\'font-size:10.0pt;font-family:Symbol\'>·<span\r\nstyle=\'font:7.0pt \"Tim" +
                "es New Roman\"\'>&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;\r\n</span></span><span style=\'font-s" +
                "ize:10.0pt\'>reverse engineer, decompile or\r\ndisassemble the software, or otherwise attempt to" +
                " derive the source code for\r\nthe software, except and to the extent required by third party " +
                "licensing terms\r\ngoverning use of certain open source components that may be included in the" +
                "\r\nsoftware;</span></p>\r\n\r\n<p class=Bullet2><span style=\'font-size:10.0pt;font-family:Symbol" +
                "\'>·<span\r\nstyle=\'font:7.0pt \"Times New Roman\"\'>&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;\r\n</s" +
                "pan></span><span style=\'font-size:10.0pt\'>remove, minimize, block or modify\r\nany notices of " +
                "Microsoft or its suppliers in the software; </span></p>\r\n\r\n<p class=Bullet2><span style=\'font-" +
                "size:10.0pt;font-family:Symbol\'>·<span\r\nstyle=\'font:7.0pt \"Times New Roman\"\'>&nbsp;&nbsp;&nbsp;&nb" +
                "sp;&nbsp;&nbsp;&nbsp;\r\n</span></span><span style=\'font-size:10.0pt\'>use the software in" +
                " any way that\r\nis against the law; or</span></p>\r\n\r\n<p class=Bullet2><span style=\'font-size:10" +
                ".0pt;font-family:Symbol\'>·<span\r\nstyle=\'font:7.0pt \"Times New Roman\"\'>&nbsp;&nbsp;&nbsp;&nbsp;&nbsp" +
                ";&nbsp;&nbsp;\r\n</span></span><span style=\'font-size:10.0pt\'>share, publish, rent or lease the" +
                "\r\nsoftware, provide the software as a stand-alone offering for others to use, or\r\ntransfer " +
                "the software or this agreement to any third party.</span></p>\r\n\r\n<h2><span style=\'font-size:1" +
                "0.0pt;\'>6.<span style=\'font:7.0pt \"Times New Roman\"\'>&nbsp;&nbsp;&nbsp;\r\n</span></span><span" +
                " style=\'font-size:10.0pt;text-transform:uppercase\'>Export\r\nRestrictions</span><span style=\'fon" +
                "t-size:10.0pt\'>.</span><span\r\nstyle=\'font-size:10.0pt;font-weight:normal\'> </span><span style" +
                "=\'font-size:\r\n10.0pt;font-weight:normal\'>You must comply with all domestic and international\r" +
                "\nexport laws and regulations that apply to the software, which include\r\nrestrictions on desti" +
                "nations, end users, and end use. For further information\r\non export restrictions, visit www.mi" +
                "crosoft.com/exporting.</span></h2>\r\n\r\n<h2><span style=\'font-size:10.0pt\'>7.<span style=\'font" +
                ":7.0pt \"Times New Roman\"\'>&nbsp;&nbsp;&nbsp;\r\n</span></span><span style=\'font-size:10.0pt;text" +
                "-transform:uppercase\'>SUPPORT\r\nSERVICES.</span><span style=\'font-size:10.0pt\'> </span><span st" +
                "yle=\'font-size:\r\n10.0pt;font-weight:normal\'>Because this software is “as is,” we may not provi" +
                "de\r\nsupport services for it.</span></h2>\r\n\r\n<h2><span style=\'font-size:10.0pt\'>8.<span style" +
                "=\'font:7.0pt \"Times New Roman\"\'>&nbsp;&nbsp;&nbsp;\r\n</span></span><span style=\'font-size:10.0pt;" +
                "text-transform:uppercase\'>Entire\r\nAgreement.</span><span style=\'font-size:10.0pt;font-weight:n" +
                "ormal\'> This\r\nagreement, and the terms for supplements, updates, Internet-based services and\r" +
                "\nsupport services that you use, are the entire agreement for the software and\r\nsupport servi" +
                "ces.</span></h2>\r\n\r\n<h2 style=\'margin-left:.25in;text-indent:-.25in\'><span style=\'font-size:1" +
                "0.0pt\'>9.<span\r\nstyle=\'font:7.0pt \"Times New Roman\"\'>&nbsp;&nbsp;&nbsp; </span></span><span" +
                "\r\nstyle=\'font-size:10.0pt;text-transform:uppercase\'>Applicable Law</span><span\r\nstyle=\'font-" +
                "size:10.0pt\'>.  </span><span style=\'font-size:10.0pt;font-weight:\r\nnormal\'>If you acqui" +
                "red the software in the United States, Washington law\r\napplies to interpretation of and claims" +
                " for breach of this agreement, and the\r\nlaws of the state where you live apply to all other c" +
                "laims. If you acquired the\r\nsoftware in any other country, its laws apply.</span></h2>\r\n\r\n<h2" +
                " style=\'margin-left:.25in;text-indent:-.25in\'><span style=\'font-size:10.0pt\'>10.<span\r\nstyle" +
                "=\'font:7.0pt \"Times New Roman\"\'> </span></span><span style=\'font-size:\r\n10.0pt\'>CONSUMER RIG" +
                "HTS; REGIONAL VARIATIONS. </span><span style=\'font-size:\r\n10.0pt;font-weight:normal\'>This agr" +
                "eement describes certain legal rights. You\r\nmay have other rights, including consumer rights" +
                ", under the laws of your state\r\nor country. Separate and apart from your relationship with M" +
                "icrosoft, you may\r\nalso have rights with respect to the party from which you acquired the\r\ns" +
                "oftware. This agreement does not change those other rights if the laws of your\r\nstate or count" +
                "ry do not permit it to do so. For example, if you acquired the\r\nsoftware in one of the below r" +
                "egions, or mandatory country law applies, then\r\nthe following provisions apply to you:</span><" +
                "/h2>\r\n\r\n<h3 style=\'margin-left:35.85pt;text-indent:-.25in\'><span style=\'font-size:10.0pt\'>" +
                "a)<span\r\nstyle=\'font:7.0pt \"Times New Roman\"\'>&nbsp;&nbsp;&nbsp; </span></span><span\r\nstyle=" +
                "\'font-size:10.0pt\'>Australia. </span><span style=\'font-size:10.0pt;\r\nfont-weight:normal\'>Y" +
                "ou have statutory guarantees under the Australian Consumer\r\nLaw and nothing in this agreement" +
                " is intended to affect those rights.</span></h3>\r\n\r\n<h3 style=\'margin-left:35.85pt;text-inden" +
                "t:-.25in\'><span style=\'font-size:10.0pt\'>b)<span\r\nstyle=\'font:7.0pt \"Times New Roman\"\'>&nbsp;" +
                "&nbsp;&nbsp; </span></span><span\r\nstyle=\'font-size:10.0pt\'>Canada. </span><span style=\'font-si" +
                "ze:10.0pt;\r\nfont-weight:normal\'>If you acquired this software in Canada, you may stop\r\nreceiv" +
                "ing updates by turning off the automatic update feature, disconnecting\r\nyour device from th" +
                "e Internet (if and when you re-connect to the Internet,\r\nhowever, the software will resume che" +
                "cking for and installing updates), or uninstalling\r\nthe software. The product documentation, " +
                "if any, may also specify how to turn\r\noff updates for your specific device or software." +
                "</span></h3>\r\n\r\n<h3 style=\'margin-left:35.85pt;text-indent:-.25in\'><span style=\'font-size:10.0" +
                "pt\'>c)<span\r\nstyle=\'font:7.0pt \"Times New Roman\"\'>&nbsp;&nbsp;&nbsp; </span></span><span\r\nstyle" +
                "=\'font-size:10.0pt\'>Germany and Austria</span><span style=\'font-size:10.0pt;\r\nfont-weight:norm" +
                "al\'>.</span></h3>\r\n\r\n<p class=MsoNormal style=\'margin-left:35.85pt\'><b><span style=\'font-siz" +
                "e:10.0pt\'>(i)</span></b><span\r\nstyle=\'font-size:10.0pt\'>        <b>Warranty</b>. The softwar" +
                "e will perform\r\nsubstantially as described in any Microsoft materials that accompany it.\r\nHo" +
                "wever, Microsoft gives no contractual guarantee in relation to the software.</span></p>\r\n\r\n<p" +
                " class=MsoNormal style=\'margin-left:35.85pt\'><b><span style=\'font-size:10.0pt\'>(ii)</span></b><" +
                "span\r\nstyle=\'font-size:10.0pt\'>       <b>Limitation of Liability</b>. In case of\r\nintentional" +
                " conduct, gross negligence, claims based on the Product Liability\r\nAct, as well as in case of" +
                " death or personal or physical injury, Microsoft is\r\nliable according to the statutory law." +
                "</span></p>\r\n\r\n<h2 style=\'margin-left:22.5pt;text-indent:0in\'><span style=\'font-size:10.0pt;" +
                "\r\nfont-weight:normal\'>Subject to the foregoing clause (ii), Microsoft will only\r\nbe liable for" +
                " slight negligence if Microsoft is in breach of such material\r\ncontractual obligations, the" +
                " fulfillment of which facilitate the due\r\nperformance of this agreement, the breach of which" +
                " would endanger the purpose\r\nof this agreement and the compliance with which a party may cons" +
                "tantly trust in\r\n(so-called &quot;cardinal obligations&quot;). In other cases of slight neglige" +
                "nce,\r\nMicrosoft will not be liable for slight negligence</span></h2>\r\n\r\n<h2><span style=\'font" +
                "-size:10.0pt;text-transform:uppercase\'>11.<span\r\nstyle=\'font:7.0pt \"Times New Roman\"\'> " +
                "</span></span><span style=\'font-size:\r\n10.0pt;text-transform:uppercase\'>Disclaimer of War" +
                "ranty.</span><span\r\nstyle=\'font-size:10.0pt\'> THE SOFTWARE IS LICENSED “AS-IS.” YOU BEAR THE" +
                " RISK\r\nOF USING IT. MICROSOFT GIVES NO EXPRESS WARRANTIES, GUARANTEES OR CONDITIONS.\r\nTO THE " +
                "EXTENT PERMITTED UNDER YOUR LOCAL LAWS, MICROSOFT EXCLUDES THE IMPLIED\r\nWARRANTIES OF MERCHANT" +
                "ABILITY, FITNESS FOR A PARTICULAR PURPOSE AND\r\nNON-INFRINGEMENT. </span></h2>\r\n\r\n<h2><span" +
                " style=\'font-size:10.0pt\'>12.<span style=\'font:7.0pt \"Times New Roman\"\'>\r\n</" +
                "span></span><span style=\'font-size:10.0pt;text-transform:uppercase\'>Limitation\r\non and Exclu" +
                "sion of Remedies and Damages. </span><span style=\'font-size:10.0pt\'>YOU\r\nCAN RECOVER FROM M" +
                "ICROSOFT AND ITS SUPPLIERS ONLY DIRECT DAMAGES UP TO U.S.\r\n$5.00. YOU CANNOT RECOVER ANY OTHER " +
                "DAMAGES, INCLUDING CONSEQUENTIAL, LOST\r\nPROFITS, SPECIAL, INDIRECT OR INCIDENTAL DAMAGES.</span" +
                "></h2>\r\n\r\n<p class=Body1><span style=\'font-size:10.0pt\'>This limitation applies to (a)\r\nanyt" +
                "hing related to the software, services, content (including code) on third\r\nparty Internet sit" +
                "es, or third party applications; and (b) claims for breach of\r\ncontract, breach of warranty, " +
                "guarantee or condition, strict liability,\r\nnegligence, or other tort to the extent permitted" +
                " by applicable law.</span></p>\r\n\r\n<p class=MsoNormal style=\'margin-left:.25in\'><span style=\'fon" +
                "t-size:10.0pt\'>It\r\nalso applies even if Microsoft knew or should have known about the possibil" +
                "ity\r\nof the damages. The above limitation or exclusion may not apply to you because\r\nyour stat" +
                "e or country may not allow the exclusion or limitation of incidental,\r\nconsequential or other" +
                " damages.</span></p>\r\n\r\n<p class=MsoNormal><span style=\'font-size:10.0pt\'>&nbsp;</span></p>\r" +
                "\n\r\n</div>\r\n\r\n</body>\r\n\r\n</html>\r\n");
        return this.GenerationEnvironment.ToString();
    }
}
