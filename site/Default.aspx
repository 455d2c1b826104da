<%@ Page Language="C#" %>
<html>
<body>
    <p>An example site that loads the ZenraRo sensor.</p>
</body>
</html>
