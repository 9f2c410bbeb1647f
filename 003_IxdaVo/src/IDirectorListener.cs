using System;

namespace IxdaVo
{
    /// <summary>
    /// Basic API definitions for accessing Valrito Channel Technology <see cref="Director"/>.
    /// <para>This file defines the basic communications object for communicating with the
    /// <seealso cref="Director"/> using <seealso cref="Note"/> which is a self-contained data bundle
    /// similar in concept to the datum in IP packets. <seealso cref="Note"/> is similar to industry standard
    /// DAO, Command objects, and <see href="http://www.eclipse.org/articles/Article-SWT-images/graphics-resources.html">
    /// Eclipse Graphics Resources</see>.  
    /// It defines an application level message packet that is to be sent to the Director for processing.</para>
    /// <para>It forms a very lightweight API for application layer connections. No delivery success
    /// guarantees are provided by the API. All messages will be delivered <b><em>from the client</em></b> to the
    /// <seealso cref="Director"/> via a <seealso cref="IDirectorProxy"/> object.
    /// However, result messages are not guaranteed to be returned for any given request. The
    /// <seealso cref="Note"/> may be dropped due to transient or persistent unrecoverable conditions between
    /// the <seealso cref="Director"/> and content server.</para>
    /// <para>In the XML interface the note contains a &lt;response&gt; field comprising zero or more
    /// &lt;um&gt; Union Message blocks. Each UM contains a type member.
    /// The event delivery could be modeled on Java's <a href="http://java.sun.com/j2se/1.4.1/docs/guide/beans/events/index.html">JavaBeans Event Model</a></para>
    /// <para>Although no delivery guarantees are provided, communications are guaranteed to be reliable
    /// for the lifetime of the content server.
    /// Persistence of the results is not guaranteed.</para>
    /// </summary>
    public interface IDirectorListener
    {
        /// <summary>
        /// Called by the Director to deliver the result.
        /// </summary>
        void gotResult(Note response, Object clientData);

        /// <summary>
        /// Called when a request has not gotten a response after timeoutSeconds, or the connection between the director and you failed so we'll never hear back from it.
        /// </summary>
        void gotCancelled();
    }
}
