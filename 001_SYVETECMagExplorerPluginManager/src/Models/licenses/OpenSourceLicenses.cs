namespace SYVETEC.MagExplorer.PluginManager.Models.licenses;

using System.Net;

internal class MITLicense : LicenseBase
{
    public override string TransformText()
    {
        WriteHeader("MIT License");
        // Encoding keeps markup characters in the holder's name from breaking the HTML: "A & B" is
        // written as "A &amp; B".
        this.Write("\t<p>Copyright (c) " + WebUtility.HtmlEncode(Copyright) + "</p>\r\n");
        // Each paragraph is a tab-indented p element ending in CRLF, so the fragments line up when
        // joined.
        this.Write("\t<p>Permission is hereby granted, free of charge, to any person obtaining a copy of this software and " +
                   "associated documentation files (the \"Software\"), to deal in the Software without restriction, including " +
                   "without limitation the rights to use, copy, modify, merge, publish, distribute, sublicense, and/or sell " +
                   "copies of the Software, and to permit persons to whom the Software is furnished to do so, subject to the " +
                   "following conditions:</p>\r\n");
        this.Write("\t<p>The above copyright notice and this permission notice shall be included in all copies or substantial " +
                   "portions of the Software.</p>\r\n");
        this.Write("\t<p>THE SOFTWARE IS PROVIDED \"AS IS\", WITHOUT WARRANTY OF ANY KIND, EXPRESS OR IMPLIED, INCLUDING BUT NOT " +
                   "LIMITED TO THE WARRANTIES OF MERCHANTABILITY, FITNESS FOR A PARTICULAR PURPOSE AND NONINFRINGEMENT. IN NO " +
                   "EVENT SHALL THE AUTHORS OR COPYRIGHT HOLDERS BE LIABLE FOR ANY CLAIM, DAMAGES OR OTHER LIABILITY, WHETHER IN " +
                   "AN ACTION OF CONTRACT, TORT OR OTHERWISE, ARISING FROM, OUT OF OR IN CONNECTION WITH THE SOFTWARE OR THE USE " +
                   "OR OTHER DEALINGS IN THE SOFTWARE.</p>\r\n");
        WriteFooter();
        // The result is the builder's whole content, so anything already written to it before this
        // call is included as well.
        return this.GenerationEnvironment.ToString();
    }
}

internal class Apache2License : LicenseBase
{
    public override string TransformText()
    {
        WriteHeader("Apache License 2.0");
        this.Write("\t<p>Copyright " + WebUtility.HtmlEncode(Copyright) + "</p>\r\n");
        this.Write("\t<p>Licensed under the Apache License, Version 2.0 (the \"License\"); you may not use this file except in " +
                   "compliance with the License. You may obtain a copy of the License at " +
                   "<a href=\"http://www.apache.org/licenses/LICENSE-2.0\">http://www.apache.org/licenses/LICENSE-2.0</a></p>\r\n");
        this.Write("\t<p>Unless required by applicable law or agreed to in writing, software distributed under the License is " +
                   "distributed on an \"AS IS\" BASIS, WITHOUT WARRANTIES OR CONDITIONS OF ANY KIND, either express or implied. " +
                   "See the License for the specific language governing permissions and limitations under the License.</p>\r\n");
        WriteFooter();
        return this.GenerationEnvironment.ToString();
    }
}

/// <summary>
/// Also the base of both 3-clause licences, which reuse WriteBsd from here.
/// </summary>
internal class BSD2License : LicenseBase
{
    public override string TransformText()
    {
        WriteHeader("BSD 2-Clause License");
        // False leaves out the endorsement clause, so the list holds two conditions.
        WriteBsd(Copyright, false);
        WriteFooter();
        return this.GenerationEnvironment.ToString();
    }

    /// <summary>
    /// The conditions and disclaimer of the BSD licences; the 3-clause form adds the endorsement
    /// clause.
    /// </summary>
    protected void WriteBsd(string copyright, bool withEndorsementClause)
    {
        this.Write("\t<p>Copyright (c) " + WebUtility.HtmlEncode(copyright) + "</p>\r\n");
        // Opens the ordered list of conditions; the disclaimer write closes it.
        this.Write("\t<p>Redistribution and use in source and binary forms, with or without modification, are permitted provided " +
                   "that the following conditions are met:</p>\r\n\t<ol>\r\n");
        this.Write("\t<li>Redistributions of source code must retain the above copyright notice, this list of conditions and the " +
                   "following disclaimer.</li>\r\n");
        this.Write("\t<li>Redistributions in binary form must reproduce the above copyright notice, this list of conditions and " +
                   "the following disclaimer in the documentation and/or other materials provided with the distribution.</li>\r\n");
        // Only the 3-clause licences pass true, which adds a third list item.
        if (withEndorsementClause)
            this.Write("\t<li>Neither the name of the copyright holder nor the names of its contributors may be used to endorse or " +
                       "promote products derived from this software without specific prior written permission.</li>\r\n");
        // The list is closed before the disclaimer, so the disclaimer stands as a paragraph after
        // two or three list items.
        this.Write("\t</ol>\r\n\t<p>THIS SOFTWARE IS PROVIDED BY THE COPYRIGHT HOLDERS AND CONTRIBUTORS \"AS IS\" AND ANY EXPRESS OR " +
                   "IMPLIED WARRANTIES, INCLUDING, BUT NOT LIMITED TO, THE IMPLIED WARRANTIES OF MERCHANTABILITY AND FITNESS FOR A " +
                   "PARTICULAR PURPOSE ARE DISCLAIMED. IN NO EVENT SHALL THE COPYRIGHT HOLDER OR CONTRIBUTORS BE LIABLE FOR ANY " +
                   "DIRECT, INDIRECT, INCIDENTAL, SPECIAL, EXEMPLARY, OR CONSEQUENTIAL DAMAGES (INCLUDING, BUT NOT LIMITED TO, " +
                   "PROCUREMENT OF SUBSTITUTE GOODS OR SERVICES; LOSS OF USE, DATA, OR PROFITS; OR BUSINESS INTERRUPTION) HOWEVER " +
                   "CAUSED AND ON ANY THEORY OF LIABILITY, WHETHER IN CONTRACT, STRICT LIABILITY, OR TORT (INCLUDING NEGLIGENCE OR " +
                   "OTHERWISE) ARISING IN ANY WAY OUT OF THE USE OF THIS SOFTWARE, EVEN IF ADVISED OF THE POSSIBILITY OF SUCH " +
                   "DAMAGE.</p>\r\n");
    }
}

/// <summary>
/// Derives from BSD2License to reach WriteBsd; its own TransformText replaces the 2-clause one.
/// </summary>
internal class BSD3License : BSD2License
{
    public override string TransformText()
    {
        WriteHeader("BSD 3-Clause License");
        WriteBsd(Copyright, true);
        WriteFooter();
        return this.GenerationEnvironment.ToString();
    }
}

/// <summary>
/// The BSD 3-clause licence of the protobuf tools, whose copyright line names its holder.
/// </summary>
internal class ProtobufToolsBSD3License : BSD2License
{
    /// <summary>
    /// Being required and init-only, it must be set when the object is created and cannot change
    /// afterwards.
    /// </summary>
    public required string CopyrightHolder { get; init; }

    public override string TransformText()
    {
        WriteHeader("BSD 3-Clause License");
        WriteBsd(CopyrightHolder, true);
        WriteFooter();
        return this.GenerationEnvironment.ToString();
    }
}
