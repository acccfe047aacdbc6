/*
 * Wraps one in-memory XmlDocument with path-based helpers to load and save a file and to read,
 * create and edit elements, text, attributes and comments. Most public methods clear Message on
 * entry and catch exceptions. They report failure through a false or null return and leave the
 * reason in Message, so callers check the return value first and read Message afterwards. Writers
 * go through MakeNode, which creates any missing elements along a slash-separated path before
 * returning the target. Readers use XPath selection and never add nodes. Changes stay in memory
 * until Save is called, and a successful Load replaces the whole document.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Security.Cryptography;

using System.Xml;

namespace Tools.File
{
    public class XmlFile 
    {
        //====================================================================
        // 定義
        //====================================================================
        private const string className = "XmlFile";       // クラス名
        private const string debugTitle = className + ": ";

        /// <summary>
        /// Encoding written into the XML declaration when Create gets a null or empty name.
        /// </summary>
        private const string defaultEncode = "utf-8";      // エンコード


        //====================================================================
        // 局所変数
        //====================================================================
        private XmlDocument xmlDoc = new XmlDocument() ;

        /// <summary>
        /// Empty after a successful call. Otherwise it holds the text of the last failure, either a
        /// fixed Japanese message or an exception's Message.
        /// </summary>
        private string errMessage = "";     // エラーメッセージ

        //------------------------------------------------
        // 属性構造体
        //------------------------------------------------
        public struct XmlAttr
        {
            public string Name;
            public string Value;

            /// <summary>
            /// The constructor is internal, so code outside the assembly gets filled instances from
            /// GetAttribute(string) or sets the public fields itself.
            /// </summary>
            internal XmlAttr(string name, string value)
            {
                Name  = name;
                Value = value;
            }

            public override string ToString()
            {
                // Example: Name "Left" and Value "10" give Left="10". The value is not escaped, so
                // a quote inside Value appears as is.
                return Name + "=\"" + Value + "\"";
            }
        }

        //--------------------------------------------------------------------
        // メッセージプロパティ
        //--------------------------------------------------------------------
        public string Message
        {
            get {  return this.errMessage; }
        }


        //--------------------------------------------------------------------
        // コンストラクタ
        //--------------------------------------------------------------------
        public XmlFile()
        {
        }

        //====================================================================
        // 内部処理
        //====================================================================
        #region 内部処理
        //--------------------------------------------------------------------
        // メッセージをクリア
        //--------------------------------------------------------------------
        private void ClearMessage()
        {
            this.errMessage = "";
        }

        //--------------------------------------------------------------------
        // メッセージを設定
        //--------------------------------------------------------------------
        private void SetMessage(string msg)
        {
            // Null is stored as empty, so Message never returns null.
            if( msg == null )
            {
                msg = "";
            }

            this.errMessage = msg;
        }

        //--------------------------------------------------------------------
        // ノードアクセス
        //--------------------------------------------------------------------
        private XmlNode MakeNode(string nodePath)
        {
            // Message is reset here, so every writer that calls MakeNode reports only this call's
            // failure.
            this.ClearMessage();

            //-------------------------
            // /root/child1/child2
            //-------------------------
            try
            {
                // A path that already matches at least one node skips the build step. With several
                // matches, the re-select below returns the first in document order.
                XmlNodeList tgtNodeList = xmlDoc.SelectNodes(nodePath);
                if (tgtNodeList == null  ||  tgtNodeList.Count== 0 )
                {
                    // Building starts from the document element, or from nothing when the document
                    // is empty, in which case the first new element becomes the root.
                    XmlNode treeNode = xmlDoc.DocumentElement;
                    string treePath = "";
                    // Empty segments, such as the one before a leading slash or between doubled
                    // slashes, are skipped below. Example: "/root/App/Left" on an empty document
                    // creates root, then App under root, then Left under App.
                    string[] nodeList = nodePath.Split('/');
                    for (int i = 0; i < nodeList.Length; i++)
                    {
                        if (nodeList[i].Length != 0)
                        {
                            treePath += "/" + nodeList[i];
                            // Each prefix that already exists becomes the new parent, so only the
                            // segments below the deepest existing prefix are created.
                            XmlNode xndTg = xmlDoc.SelectSingleNode(treePath);
                            if (xndTg != null)
                            {
                                treeNode = xndTg;
                            }
                            else
                            {
                                XmlNode newPath = xmlDoc.CreateNode(XmlNodeType.Element, nodeList[i], null);
                                // Only the first new element can lack a parent, and it is then
                                // appended to the document itself. When a document element already
                                // exists, a missing first segment is added beneath it instead.
                                if (treeNode == null)
                                {
                                    this.xmlDoc.AppendChild(newPath);
                                }
                                else
                                {
                                    treeNode.AppendChild(newPath);
                                }
                                // The new element becomes the parent for the next segment.
                                treeNode = newPath;
                            }
                        }
                    }
                }

                //---------------
                // ノード再検査
                //---------------
                XmlNode retXmlNode = this.xmlDoc.SelectSingleNode(nodePath);
                // The full path is selected again, so the found case and the built case both
                // return the node XPath actually matches. A null here leads to the failure
                // message.
                if( retXmlNode != null)
                {
                    return retXmlNode;
                }

                //---------------
                // 処理失敗
                //---------------
                this.SetMessage("ノードを作成できません");
                return null;
            }
            catch( Exception e )
            {
                // Exceptions from XPath parsing or from inserting nodes end here, and their text
                // becomes Message.
                this.SetMessage( e.Message );
                return null;
            }
        }

        #endregion
        
        //====================================================================
        // 外部処理
        //====================================================================
        #region 外部処理
        //--------------------------------------------------------------------
        // XMLファイル 作成
        //--------------------------------------------------------------------
        public bool Create()
        {
            // The declaration then names utf-8.
            return Create( defaultEncode );
        }

        //--------------------------------------------------------------------
        // XMLファイル 作成
        //--------------------------------------------------------------------
        public bool Create( string enc )
        {
            this.ClearMessage();

            // A null or empty encoding name falls back to utf-8.
            if( enc == null  ||  enc.Length == 0 )
            {
                enc = defaultEncode;
            }

            try
            {
                XmlDeclaration xmldecl;
                // This sets only the encoding text in the declaration. The file's byte encoding is
                // decided later by XmlDocument.Save, which follows the declaration.
                xmldecl = xmlDoc.CreateXmlDeclaration("1.0", enc, null);
                // The declaration goes before the document element, or is appended when there is
                // none, so on an empty document it ends up first.
                xmlDoc.InsertBefore(xmldecl, xmlDoc.DocumentElement);
            }
            catch (Exception e)
            {
                this.SetMessage( e.Message );
                return false;
            }

            return true;
        }

        //--------------------------------------------------------------------
        // Xmlロード
        //--------------------------------------------------------------------
        public bool Load(string file, string crypto)
        {
            this.ClearMessage();

            try
            {
                // A missing file is reported with its path rather than with an exception text.
                if( !System.IO.File.Exists(file) )
                {
                    this.SetMessage("ファイルが存在しません:" + file);
                    return false;
                }

                // With no resolver, external resources that the file refers to, such as an
                // external DTD, are not fetched during Load.
                xmlDoc.XmlResolver = null;
                // On success the previous in-memory document is replaced by the file's content.
                xmlDoc.Load(file);
            }
            catch( Exception e )
            {
                this.SetMessage( e.Message );
                return false;
            }

            return true;
        }

        //--------------------------------------------------------------------
        // Xmlロード（CryptoOption指定なし）
        //--------------------------------------------------------------------
        public bool Load(string file )
        {
            return Load(file, null);
        }

        //--------------------------------------------------------------------
        // Xmlセーブ
        //--------------------------------------------------------------------
        public bool Save(string file, string crypto)
        {
            this.ClearMessage();

            try
            {
                // The file is written in the encoding named by the XML declaration, or in utf-8
                // without one, and an existing file is overwritten.
                xmlDoc.Save(file);
            }
            catch( Exception e )
            {
                this.SetMessage( e.Message );
                return false;
            }

            return true;
        }

        //--------------------------------------------------------------------
        // Xmlセーブ（CryptoOption指定なし）
        //--------------------------------------------------------------------
        public bool Save( string file )
        {
            return Save(file, null );
        }

        //--------------------------------------------------------------------
        // ノードのクリエイト
        //--------------------------------------------------------------------
        public bool CreateNode(string nodePath)
        {
            // Missing elements along the path are created as in MakeNode. True means the path now
            // selects a node.
            XmlNode tmpNode = this.MakeNode(nodePath);
            if(tmpNode != null)
            {
                return true;
            }
            return false;
        }

        //--------------------------------------------------------------------
        // ノードの削除
        //--------------------------------------------------------------------
        public bool RemoveNode(string nodePath)
        {
            this.ClearMessage();

            try
            {
                XmlNode tmpNode = xmlDoc.SelectSingleNode(nodePath);
                if (tmpNode != null)
                {
                    // RemoveAll clears the node's children and attributes before the node is
                    // detached.
                    tmpNode.RemoveAll();
                    // Only the first match of the path is removed, and other matches stay.
                    tmpNode.ParentNode.RemoveChild(tmpNode);
                    return true;
                }
                this.SetMessage("ノードが見つかりません");
            }
            catch (Exception e)
            {
                this.SetMessage( e.Message );
                return false;
            }

            return false;
        }

        //--------------------------------------------------------------------
        // ノードリストの取得
        //--------------------------------------------------------------------
        public XmlNodeList GetNodeList(string nodePath)
        {
            this.ClearMessage();

            try
            {
                // An empty match list counts as failure, so callers never get a zero-length list.
                // They get null with Message set.
                XmlNodeList tempList = xmlDoc.SelectNodes(nodePath);
                if (tempList != null  &&  tempList.Count > 0)
                {
                    return tempList;
                }
                this.SetMessage("ノードが見つかりません");
            }
            catch (Exception e)
            {
                this.SetMessage( e.Message );
                return null;
            }

            return null;
        }

        //--------------------------------------------------------------------
        // ノードテキストリストの取得
        //--------------------------------------------------------------------
        public string[] GetNodeTextList(string nodePath)
        {
            // Message is cleared inside GetNodeList, and a null from it (no match or an error) is
            // passed on as null.
            try
            {
                // ノードリスト取得
                XmlNodeList nodeList = GetNodeList(nodePath);
                if (nodeList != null)
                {
                    // 結果配列
                    List<string> result = new List<string>();
                    // The result holds one entry per matched node, in document order.
                    for(int i=0; i<nodeList.Count; i++)
                    {
                        // ノード
                        XmlNode node = nodeList[i];

                        // テキストデータリスト
                        string tmp = "";
                        // Only direct Text children count. CDATA sections, whitespace-only nodes
                        // and text inside child elements are left out. Example: <a> x <b>y</b> z
                        // </a> gives "xz".
                        foreach (XmlNode txtNode in node.ChildNodes)
                        {
                            if (txtNode.NodeType == XmlNodeType.Text)
                            {
                                // Spaces, CR, LF and tabs are trimmed from both ends of each piece
                                // before joining, so inner spaces stay.
                                string s = txtNode.Value.Trim(" \r\n\t".ToCharArray());
                                tmp = tmp + s;
                            }
                        }

                        // データ作成
                        result.Add( tmp );
                    }

                    return result.ToArray();
                }
            }
            catch (Exception e)
            {
                this.SetMessage( e.Message );
                return null;
            }

            return null;
        }


        //--------------------------------------------------------------------
        // 単一ノードの取得
        //--------------------------------------------------------------------
        public XmlNode GetSingleNode(string nodePath)
        {
            this.ClearMessage();

            try
            {
                XmlNode tempNode = xmlDoc.SelectSingleNode(nodePath);
                if (tempNode != null)
                {
                    return tempNode;
                }
                this.SetMessage("ノードが見つかりません");
            }
            catch (Exception e)
            {
                this.SetMessage( e.Message );
                return null;
            }

            return null;
        }

        //--------------------------------------------------------------------
        // 単一ノードのテキストを取得
        //--------------------------------------------------------------------
        public string GetSingleNodeText(string nodePath)
        {
            try
            {
                // ノード取得
                XmlNode node = GetSingleNode(nodePath);
                // An empty string means the node exists but has no direct text. Null means the
                // node was not found or an error occurred.
                if (node != null)
                {
                    // テキストデータ
                    string tmp = "";
                    foreach (XmlNode txtNode in node.ChildNodes)
                    {
                        if (txtNode.NodeType == XmlNodeType.Text)
                        {
                            string s = txtNode.Value.Trim(" \r\n\t".ToCharArray());
                            tmp = tmp + s;
                        }
                    }

                    return tmp;
                }
            }
            catch (Exception e)
            {
                this.SetMessage( e.Message );
                return null;
            }

            return null;
        }

        //--------------------------------------------------------------------
        // 単一ノードのテキストを行別に取得
        //--------------------------------------------------------------------
        public string[] GetSingleNodeTextLines(string nodePath)
        {
            try
            {
                // ノード取得
                XmlNode node = GetSingleNode(nodePath);
                if (node != null)
                {
                    // テキストデータ
                    List<string> result = new List<string>();
                    // Unlike GetSingleNodeText, each direct Text child becomes its own entry
                    // instead of being joined. Example: <a>x<b/>y</a> gives {"x","y"}. Line breaks
                    // inside one text node do not split it.
                    foreach (XmlNode txtNode in node.ChildNodes)
                    {
                        if (txtNode.NodeType == XmlNodeType.Text)
                        {
                            string s = txtNode.Value.Trim(" \r\n\t".ToCharArray());
                            result.Add(s);
                        }
                    }

                    // A node with no text children yields an empty array rather than null.
                    return result.ToArray();
                }
            }
            catch (Exception e)
            {
                this.SetMessage( e.Message );
                return null;
            }

            return null;
        }


        //--------------------------------------------------------------------
        // ノードのテキストを設定
        //--------------------------------------------------------------------
        public bool SetNodeText(string nodePath, string value)
        {
            this.ClearMessage();

            try
            {
                XmlNode tmpNode = this.MakeNode(nodePath);
                if (tmpNode != null)
                {
                    // InnerText replaces every child of the node, elements included, with a single
                    // text node holding value.
                    tmpNode.InnerText = value;
                    return true;
                }
            }
            catch (Exception e)
            {
                this.SetMessage( e.Message );
                return false;
            }

            return false;
        }

        //--------------------------------------------------------------------
        // ノードのテキストを設定（追加）
        //--------------------------------------------------------------------
        public bool AppendNodeText(string nodePath, string value)
        {
            this.ClearMessage();

            try
            {
                XmlNode tmpNode = this.MakeNode(nodePath);
                if (tmpNode != null)
                {
                     // The new text node goes after the existing children, so earlier text stays
                     // and the pieces are joined when read back with GetSingleNodeText.
                     XmlNode textNode = tmpNode.AppendChild(xmlDoc.CreateTextNode(value));
                    if (textNode != null)
                    {
                        return true;
                    }
                    this.SetMessage("テキストを設定できません");
                }
            }
            catch (Exception e)
            {
                this.SetMessage( e.Message );
                return false;
            }

            return false;
        }

        //--------------------------------------------------------------------
        // ノードの属性値を設定
        //--------------------------------------------------------------------
        public bool SetAttribute(string nodePath, string key, string value)
        {
            this.ClearMessage();

            try
            {
                XmlNode tmpNode = this.MakeNode(nodePath);
                if (tmpNode != null)
                {
                    // 属性追加
                    XmlAttribute attribute = xmlDoc.CreateAttribute(key);
                    attribute.Value = value;
                    // Appending an attribute whose name is already present replaces the old one,
                    // so repeated calls update the value rather than duplicate it.
                    tmpNode.Attributes.Append(attribute);

                    return true;
                }
            }
            catch (Exception e)
            {
                this.SetMessage( e.Message );
                return false;
            }

            return false;
        }

        //--------------------------------------------------------------------
        // ノードの属性値取得(XmlAttributeCollection用)
        //--------------------------------------------------------------------
        public bool GetAttribute(XmlAttributeCollection xmlAttrs
                                                  , string key
                                                  , out string value)
        {
            // value is set to empty first, so it is defined on every return path.
            value = "";

            this.ClearMessage();

            try
            {
                foreach (XmlAttribute xmlAttr in xmlAttrs)
                {
                    // The comparison is ordinal and case-sensitive, and it includes any prefix in
                    // the attribute name.
                    if ( xmlAttr.Name == key )
                    {
                        value = xmlAttr.Value;
                        return true;
                    }
                }

                // This is reached only when no attribute matched the key.
                this.SetMessage("キーが見つかりません");
            }
            catch (Exception e)
            {
                this.SetMessage( e.Message );
                return false;
            }

            return false;
        }

        public bool GetAttribute(string nodePath
                                                  , string key
                                                  , out string value)
        {
            value = "";

            this.ClearMessage();

            try
            {
                // Unlike the writers, this never creates the node.
                XmlNode tmpNode = xmlDoc.SelectSingleNode(nodePath);
                if (tmpNode == null)
                {
                    this.SetMessage("ノードが見つかりません");
                    return false;
                }

                // A selected node without an attribute collection, such as a text node, throws
                // here, and the catch reports it.
                foreach (XmlAttribute xmlAttr in tmpNode.Attributes)
                {
                    if ( xmlAttr.Name == key )
                    {
                        value = xmlAttr.Value;
                        return true;
                    }
                }

                this.SetMessage("キーが見つかりません");
            }
            catch (Exception e)
            {
                this.SetMessage( e.Message );
                return false;
            }

            return false;
        }

        //--------------------------------------------------------------------
        // ノードの属性取得
        //--------------------------------------------------------------------
        public XmlAttr[] GetAttribute(string nodePath )
        {
            this.ClearMessage();

            try
            {
                XmlNode tmpNode = xmlDoc.SelectSingleNode(nodePath);
                if (tmpNode == null)
                {
                    this.SetMessage("ノードが見つかりません");
                    return null;
                }


                // A matched node without attributes yields an empty array. Null means not found or
                // an error.
                List<XmlAttr> retAttr = new List<XmlAttr>();
                // Attributes is null for node types that cannot carry attributes.
                if (tmpNode.Attributes != null)
                {
                    foreach (XmlAttribute xmlAttr in tmpNode.Attributes)
                    {
                        // Name and value are copied as strings, so later changes to the document
                        // do not alter the returned array.
                        retAttr.Add( new XmlAttr(xmlAttr.Name, xmlAttr.Value) );
                    }
                }

                //----------------
                // 結果作成
                //----------------
                return retAttr.ToArray();
            }
            catch (Exception e)
            {
                this.SetMessage( e.Message );
                return null;
            }
        }

        //--------------------------------------------------------------------
        // ノードの属性値を削除
        //--------------------------------------------------------------------
        public bool RemoveAttribute(string nodePath)
        {
            // A null key removes all attributes of the node.
            return this.RemoveAttribute(nodePath, null);
        }

        //--------------------------------------------------------------------
        // ノードの属性値を削除
        //--------------------------------------------------------------------
        public bool RemoveAttribute(string nodePath, string key)
        {
            this.ClearMessage();

            try
            {
                XmlNode tmpNode = xmlDoc.SelectSingleNode(nodePath);
                if (tmpNode == null)
                {
                    this.SetMessage("ノードが見つかりません");
                    return false;
                }

                // 属性削除
                if( key==null  ||  key.Length == 0 )
                {
                    // A null or empty key clears every attribute, while the node itself and its
                    // children stay.
                    tmpNode.Attributes.RemoveAll();
                    return true;
                }

                //-----------------
                // キーを削除
                //-----------------
                foreach (XmlAttribute xmlAttr in tmpNode.Attributes)
                {
                    if ( xmlAttr.Name == key )
                    {
                        tmpNode.Attributes.Remove(xmlAttr);
                        return true;
                    }
                }

                this.SetMessage("キーが見つかりません");
            }
            catch (Exception e)
            {
                this.SetMessage( e.Message );
                return false;
            }

            return false;
        }

        //--------------------------------------------------------------------
        // コメントを設定
        //--------------------------------------------------------------------
        public bool SetComment(string nodePath
                                                  , string comment
                                                  , bool mode)
        {
            this.ClearMessage();
            
            try
            {
                // The target must already exist, because comments never create nodes.
                XmlNode tmpNode = xmlDoc.SelectSingleNode(nodePath);
                if (tmpNode == null)
                {
                    this.SetMessage("ノードが見つかりません");
                    return false;
                }

                XmlComment cntNode = xmlDoc.CreateComment(comment);
                if (cntNode == null)
                {
                    this.SetMessage("コメント作成に失敗しました");
                    return false;
                }

                XmlNode tmpCMNode;
                // mode true puts the comment just before the node as a sibling, and false makes it
                // the node's first child. Example: for /root/App with true, <!--c--> appears
                // directly above <App>.
                if( mode )
                {
                    // For the document element the parent is the document, so the comment goes
                    // before the root element.
                    tmpCMNode = tmpNode.ParentNode.InsertBefore(cntNode,tmpNode);
                }
                else
                {
                    // When the node has no children, FirstChild is null and InsertBefore appends,
                    // so the comment becomes the only child.
                    tmpCMNode = tmpNode.InsertBefore(cntNode,tmpNode.FirstChild);
                }

                if (tmpCMNode != null)
                {
                    return true;
                }
                this.SetMessage("コメント設定に失敗しました");
            }
            catch (Exception e)
            {
                this.SetMessage( e.Message );
                return false;
            }

            return false;
        }

        #endregion
    }
}
