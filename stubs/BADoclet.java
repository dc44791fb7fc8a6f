// Stand-in for the BADoclet javadoc doclet: writes the public classes, methods and fields of the sources as XML.
import java.io.FileOutputStream;
import java.io.IOException;
import java.io.OutputStreamWriter;
import java.io.Writer;
import java.nio.charset.StandardCharsets;
import java.util.List;
import java.util.Locale;
import java.util.Set;
import javax.lang.model.SourceVersion;
import javax.lang.model.element.Element;
import javax.lang.model.element.ExecutableElement;
import javax.lang.model.element.Modifier;
import javax.lang.model.element.TypeElement;
import javax.lang.model.element.VariableElement;
import javax.lang.model.util.ElementFilter;
import javax.tools.Diagnostic;
import jdk.javadoc.doclet.Doclet;
import jdk.javadoc.doclet.DocletEnvironment;
import jdk.javadoc.doclet.Reporter;

public class BADoclet implements Doclet {
    private Reporter reporter;
    private String target;
    private String[] ignore = {};

    /** -b4atarget FILE: the XML file; -b4aignore LIST: comma-separated package or class name prefixes to leave out. */
    private class Opt implements Option {
        private final String name;
        Opt(String name) { this.name = name; }
        public int getArgumentCount() { return 1; }
        public String getDescription() { return name.equals("-b4atarget") ? "the XML file to write" : "prefixes to leave out"; }
        public Option.Kind getKind() { return Option.Kind.STANDARD; }
        public List<String> getNames() { return List.of(name); }
        public String getParameters() { return name.equals("-b4atarget") ? "FILE" : "LIST"; }
        public boolean process(String option, List<String> arguments) {
            if (name.equals("-b4atarget"))
                target = arguments.get(0);
            else
                ignore = arguments.get(0).split(",");
            return true;
        }
    }

    public void init(Locale locale, Reporter reporter) { this.reporter = reporter; }
    public String getName() { return "BADoclet"; }
    public Set<? extends Option> getSupportedOptions() { return Set.of(new Opt("-b4atarget"), new Opt("-b4aignore")); }
    public SourceVersion getSupportedSourceVersion() { return SourceVersion.latest(); }

    public boolean run(DocletEnvironment env) {
        StringBuilder sb = new StringBuilder("<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n<root>\n");
        for (TypeElement c : ElementFilter.typesIn(env.getIncludedElements())) {
            String name = c.getQualifiedName().toString();
            if (!isPublic(c) || ignored(name))
                continue;
            sb.append("<class>\n").append(tag("name", name));
            for (ExecutableElement m : ElementFilter.methodsIn(c.getEnclosedElements())) {
                if (!isPublic(m))
                    continue;
                sb.append("<method>\n").append(tag("name", m.getSimpleName())).append(tag("returntype", m.getReturnType()));
                for (VariableElement p : m.getParameters())
                    sb.append("<parameter>\n").append(tag("name", p.getSimpleName())).append(tag("type", p.asType())).append("</parameter>\n");
                String comment = env.getElementUtils().getDocComment(m);
                sb.append(tag("comment", comment == null ? "" : comment.trim())).append("</method>\n");
            }
            for (VariableElement f : ElementFilter.fieldsIn(c.getEnclosedElements())) {
                if (isPublic(f))
                    sb.append("<field>\n").append(tag("name", f.getSimpleName())).append(tag("type", f.asType())).append("</field>\n");
            }
            sb.append("</class>\n");
        }
        sb.append("</root>\n");
        try (Writer w = new OutputStreamWriter(new FileOutputStream(target), StandardCharsets.UTF_8)) {
            w.write(sb.toString());
            return true;
        } catch (IOException e) {
            reporter.print(Diagnostic.Kind.ERROR, e.getMessage());
            return false;
        }
    }

    private boolean ignored(String name) {
        for (String prefix : ignore) {
            if (!prefix.trim().isEmpty() && name.startsWith(prefix.trim()))
                return true;
        }
        return false;
    }

    private static boolean isPublic(Element e) { return e.getModifiers().contains(Modifier.PUBLIC); }

    private static String tag(String name, Object text) {
        String s = text.toString().replace("&", "&amp;").replace("<", "&lt;").replace(">", "&gt;");
        return "<" + name + ">" + s + "</" + name + ">\n";
    }
}
