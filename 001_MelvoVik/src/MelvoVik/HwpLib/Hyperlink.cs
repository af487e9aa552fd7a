/*
 * Turns a hyperlink command string into a readable Address, taken either from a field record's
 * Command or, through the internal constructor, from a string passed in directly with no record.
 * The command is split on ';' into the address, the link kind and the target kind. Parse or index
 * failures are reported to the context's ExceptionCollector when one exists and are rethrown
 * otherwise.
 */
using System;

namespace MelvoVik.HwpLib
{
    /// <summary>
    /// 하이퍼링크 필드 규격1.3에 적힌 문서 정보를 DB화한 객체
    /// </summary>
    public class Hyperlink : Field
    {
        public new const string ID = "%hlk";

        //Command ::= Filename";(Local or Http)Filetype;1;Bookmark(Only, Local Document)? "'".hwp"?BookmarkName"\0"

        /// <summary>
        /// 하이퍼 링크 주소
        /// </summary>
        public string Address { get; private set; }

        // Preview
        internal Hyperlink(HwpContext context, string _command) : base("%hlk")
        {
            ProcessCommand(context, _command);
        }

        public Hyperlink(HwpContext context, HwpRecord _record) : base(context, _record)
        {
            ProcessCommand(context, Command);
        }

        private void ProcessCommand(HwpContext context, string _command)
        {
            if (string.IsNullOrEmpty(_command))
            {
                Address = "연결 안 함"; ;
            }
            else
            {
                string[] cmds = _command.Split(';');
                try
                {
                    // A backslash before a colon is dropped, so "C\:doc.hwp" becomes "C:doc.hwp".
                    string address = cmds[0].Replace("\\:", ":");
                    int isLocalOrHttp = Convert.ToInt32(cmds[1]); //0:문서참조 1:http참조 2:실행경로참조 - 개정판 문서 규격
                    int isBookmark = Convert.ToInt32(cmds[2]);
                    switch (isLocalOrHttp)
                    {
                        case 0:
                            if (string.IsNullOrEmpty(address))
                            {
                                Address = "문서의 처음";
                                break;
                            }

                            //Bookmark
                            string[] bookmarkCmd = address.Split('?');
                            // An address without '?' names only a document, so "a.hwp" becomes
                            // "'a.hwp' 문서의 처음".
                            if (bookmarkCmd.Length == 1)
                            {
                                Address = "'" + address + "' 문서의 처음";
                                break;
                            }

                            //name of TOC | Reference
                            if (!string.IsNullOrEmpty(bookmarkCmd[0]))
                                Address = "'" + bookmarkCmd[0] + "' ";

                            //What to jump ... Bookmark or ..
                            switch (isBookmark)
                            {
                                // For "a.hwp?Intro;0;0" the pieces are "a.hwp" and "Intro", giving
                                // "'a.hwp' 책갈피: Intro". When nothing comes before '?', Address is
                                // still null and += starts from the suffix alone.
                                case 0: Address += "책갈피: " + bookmarkCmd[1]; break;
                                // This case needs a fourth ';' piece; a shorter command throws and
                                // lands in the catch.
                                case 1: Address += "개요" + cmds[3]; break;
                                case 2: Address += "표"; break;
                                case 3: Address += "그림"; break;
                                case 4: Address += "수식"; break;
                            }

                            break;
                        // Kinds 1 to 3 keep the address as written; any other kind leaves Address
                        // unset.
                        case 1:
                        case 2:
                        case 3:
                            Address = address;
                            break;
                    }
                }
                catch (Exception e)
                {
                    // Without a collector, the original exception propagates out of the
                    // constructor.
                    if (context.ExceptionCollector == null)
                        throw;
                    Address = "처리 중 오류가 발생했습니다.";
                    context.ExceptionCollector.CaptureException(e, new System.Collections.Generic.Dictionary<string, object>() {
                        {"command", _command },
                        {"cmds", cmds } });
                }
            }
        }

        public override string ToString()
        {
            return "[하이퍼링크]";
        }
    }
}
